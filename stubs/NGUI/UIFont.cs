// Stand-in for NGUI 2.x (the Tasharen UI kit): the font and the sprite atlas, with the game's additions
// to the font (an emoticons font prints with the dynamic font it takes from emoticonsDynamicFont).
// There are no glyphs: every character is half a line wide plus the spacing, a line is the font's
// size tall plus the spacing, and sizes are measured in lines (pixels divided by size). A font with a
// replacement prints as its replacement.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        Colored
    }

    [SerializeField]
    int mSize = 20;

    public UIFont replacement;
    public Font dynamicFont;
    public int dynamicFontSize;
    public int horizontalSpacing;
    public int verticalSpacing;
    public int verticalOffset;

    /// <summary>The game's emoticons font: its glyphs come from emoticonsDynamicFont's dynamic font.</summary>
    public bool isEmoticonsFont;
    public UIFont emoticonsDynamicFont;

    /// <summary>The height of a line in pixels.</summary>
    public int size
    {
        get { return replacement != null ? replacement.size : mSize; }
    }

    /// <summary>True when one font prints as the other, directly or through replacements.</summary>
    public static bool CheckIfRelated(UIFont a, UIFont b)
    {
        if (a == null || b == null)
        {
            return false;
        }
        return a == b || Replaces(a, b) || Replaces(b, a);
    }

    static bool Replaces(UIFont font, UIFont other)
    {
        for (UIFont f = font.replacement; f != null; f = f.replacement)
        {
            if (f == other)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The labels using the font rebuild their text: there is nothing to rebuild here.</summary>
    public void MarkAsDirty()
    {
    }

    float CharWidth
    {
        get { return replacement != null ? replacement.CharWidth : (mSize / 2f + horizontalSpacing) / mSize; }
    }

    float LineHeight
    {
        get { return replacement != null ? replacement.LineHeight : (float)(mSize + verticalSpacing) / mSize; }
    }

    /// <summary>The width of the longest line and the height of all lines, in lines of this font.</summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text) || size <= 0)
        {
            return Vector2.zero;
        }
        string[] lines = (encoding ? NGUITools.StripSymbols(text) : text).Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.Length);
        }
        return new Vector2(longest * CharWidth, lines.Length * LineHeight);
    }

    /// <summary>How many characters of the text, from its start, fit in maxWidth pixels at the scale.</summary>
    public int CalculateCharCount(string text, int maxWidth, float scale, bool encoding, SymbolStyle symbolStyle)
    {
        int count = (encoding ? NGUITools.StripSymbols(text) : text).Length;
        if (size <= 0 || CharWidth * scale <= 0)
        {
            return count;
        }
        return Mathf.Min(count, (int)(maxWidth / (CharWidth * scale)));
    }
}

/// <summary>A set of named sprites drawn from one texture.</summary>
public class UIAtlas : MonoBehaviour
{
    [System.Serializable]
    public class Sprite
    {
        public string name = "";
    }

    public List<Sprite> spriteList = new List<Sprite>();

    /// <summary>The sprite of that name, or null.</summary>
    public Sprite GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }
}
