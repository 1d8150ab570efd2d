// Stand-in for NGUI 2.x (the Tasharen UI kit): the tweens. A tween runs on the frame loop in real time
// (a paused game, timeScale 0, still animates its UI), from its start (factor 0) to its end (factor 1)
// or back, once, looping or ping-ponging; a tween played once switches itself off at its end and tells
// onFinished.
using UnityEngine;

/// <summary>A behaviour that counts real time between its updates, whatever Time.timeScale is.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
    float lastRealTime;
    float delta;

    protected float realTimeDelta
    {
        get { return delta; }
    }

    protected virtual void OnEnable()
    {
        lastRealTime = Time.realtimeSinceStartup;
    }

    /// <summary>The real time since the last call (or since the behaviour was enabled).</summary>
    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        delta = Mathf.Max(0, now - lastRealTime);
        lastRealTime = now;
        return delta;
    }
}

public class UITweener : IgnoreTimeScale
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public delegate void OnFinished(UITweener tween);

    public Style style = Style.Once;
    public float duration = 1;
    public OnFinished onFinished;

    float factor;
    bool forward = true;

    /// <summary>The tween of that type on the object (added if there is none), started from its beginning.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0;
        tween.forward = true;
        tween.enabled = true;
        return tween;
    }

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    /// <summary>Back to where the tween starts in its direction.</summary>
    public void Reset()
    {
        factor = forward ? 0 : 1;
        OnUpdate(factor);
    }

    /// <summary>Plays the tween the other way from where it is.</summary>
    public void Toggle()
    {
        Play(!forward);
    }

    void Update()
    {
        float step = duration > 0 ? UpdateRealTimeDelta() / duration : 1;
        factor += forward ? step : -step;
        if (style == Style.Loop)
        {
            factor = Mathf.Repeat(factor, 1);
        }
        else if (style == Style.PingPong && (factor > 1 || factor < 0))
        {
            factor = factor > 1 ? 2 - factor : -factor;
            forward = !forward;
        }
        if (style == Style.Once && (factor > 1 || factor < 0))
        {
            factor = Mathf.Clamp01(factor);
            OnUpdate(factor);
            enabled = false;
            if (onFinished != null)
            {
                onFinished(this);
            }
            return;
        }
        OnUpdate(factor);
    }

    /// <summary>Puts what the tween moves at the factor's point between its start and its end.</summary>
    protected virtual void OnUpdate(float factor)
    {
    }
}

/// <summary>Fades the widget (or the panel) on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    float alpha
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            return widget != null ? widget.alpha : panel != null ? panel.alpha : 1;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            if (widget != null)
            {
                widget.alpha = value;
            }
            else if (panel != null)
            {
                panel.alpha = value;
            }
        }
    }

    /// <summary>Fades the object's widget from its alpha now to the alpha over the duration.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.alpha;
        tween.to = alpha;
        if (duration <= 0)
        {
            tween.alpha = alpha;
            tween.enabled = false;
        }
        return tween;
    }

    protected override void OnUpdate(float factor)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }
}

/// <summary>Tints the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }
}

/// <summary>Scales its object.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

/// <summary>Moves its object.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
