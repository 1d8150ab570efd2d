// Stand-in for NGUI 2.x (the Tasharen UI kit): the widgets. Nothing is drawn; each widget keeps its
// state (colour, alpha, pivot, text, sprite name, atlas, texture, fill) and reports it, and a label
// measures its text with its font (see UIFont). A widget's size in pixels is its relativeSize times
// its transform's scale, as NGUI 2.x sizes widgets by their scale.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Top,
        Left,
        Center,
        Right,
        Bottom
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>The widget's size before its transform's scale: one by one for a plain widget.</summary>
    public virtual Vector2 relativeSize
    {
        get { return new Vector2(1, 1); }
    }

    /// <summary>Puts the widget on whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), position.z);
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1);
    }
}

public class UILabel : UIWidget
{
    public UIFont font;
    public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Colored;

    /// <summary>The second colour of the label's gradient (the game's addition to NGUI's label).</summary>
    public Color color01 = Color.white;

    [SerializeField]
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    /// <summary>The printed size of the text in lines of the font's height (nothing without a font).</summary>
    public override Vector2 relativeSize
    {
        get { return font != null ? font.CalculatePrintedSize(mText, true, symbolStyle) : Vector2.zero; }
    }

    /// <summary>A label is as tall as its font's line on screen.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (font != null && font.size > 0)
        {
            transform.localScale = new Vector3(font.size, font.size, 1);
        }
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

/// <summary>A sprite drawn in part: fillAmount (0 to 1) is the part shown.</summary>
public class UIFilledSprite : UISprite
{
    [SerializeField]
    float fill = 1;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;

    /// <summary>One screen pixel a texture pixel.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null)
        {
            transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1);
        }
    }
}

/// <summary>The widgets below it are drawn together; alpha fades them all.</summary>
public class UIPanel : MonoBehaviour
{
    public float alpha = 1;

    /// <summary>Rebuilds the panel's draw calls: nothing is drawn here.</summary>
    public void HardRefresh()
    {
    }
}

/// <summary>The UI's root: the UI is laid out for a screen manualHeight pixels tall.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

/// <summary>Keeps an object at a place on the screen, moved by relativeOffset (in screen fractions).</summary>
public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;
}
