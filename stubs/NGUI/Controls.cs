// Stand-in for NGUI 2.x (the Tasharen UI kit): the controls. They keep their state; a click reaches
// them as the OnClick message (sent by the host's tap or by UICamera), and they pass on what they are
// set to pass on by SendMessage.
using UnityEngine;

/// <summary>A button; a disabled one switches its collider off, so that taps pass it by.</summary>
public class UIButton : MonoBehaviour
{
    [SerializeField]
    bool mEnabled = true;

    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            if (collider != null)
            {
                collider.enabled = value;
            }
        }
    }
}

/// <summary>A button drawn with a sprite of its own: one sprite name for each of its states.</summary>
public class UIImageButton : UIButton
{
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
}

/// <summary>On its trigger, sends functionName to target (or to its own object), with its object.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick
    }

    public GameObject target;
    public string functionName = "";
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick && !string.IsNullOrEmpty(functionName))
        {
            (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>On a click, activates its target (a panel kept inactive until then).</summary>
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;

    void OnClick()
    {
        if (target != null)
        {
            target.SetActive(true);
        }
    }
}

/// <summary>
/// A checkbox: a click turns it over. Each change is sent as functionName (OnActivate) with the new
/// state to eventReceiver (or its own object). Checkboxes below one radioButtonRoot are tabs: checking
/// one unchecks the others.
/// </summary>
public class UICheckbox : MonoBehaviour
{
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    bool mChecked;
    bool mStarted;

    public bool isChecked
    {
        get { return mStarted ? mChecked : startsChecked; }
        set
        {
            if (!mStarted)
            {
                startsChecked = value;
            }
            else if (radioButtonRoot == null || value || !mChecked)
            {
                Set(value);
            }
        }
    }

    void Start()
    {
        mStarted = true;
        mChecked = !startsChecked;
        Set(startsChecked);
    }

    void OnClick()
    {
        isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (mChecked == state)
        {
            return;
        }
        if (state && radioButtonRoot != null)
        {
            foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
            {
                if (other != this && other.radioButtonRoot == radioButtonRoot)
                {
                    other.Set(false);
                }
            }
        }
        mChecked = state;
        if (!string.IsNullOrEmpty(functionName))
        {
            (eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>A slider or a bar: sliderValue runs from 0 to 1.</summary>
public class UISlider : MonoBehaviour
{
    [SerializeField]
    float mValue = 1;

    public float sliderValue
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

/// <summary>A text field; there is no keyboard here, so its text is what the code sets.</summary>
public class UIInput : MonoBehaviour
{
    [SerializeField]
    string mText = "";

    public bool selected;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
