using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 	Updates fonts to fit the current language.
///		Fonts files should be loadable from resources under names of form "Font_LANGPREFIX_FontName.prefab"
///		Where LANGPREFIX is the language prefix, as in "Default", "ES" "ZH", "RU".
/// </summary>
public class FontLoader
{
    public const string Coins = "$";
	public const string Crystals = "€";
	public const string Teeth = "±";
	public const string Experience = "‡";
	public const string Glory = "Ω";
	public const string Score = "∞";

    private class SourceFont
    {
        public UIFont font;
        public string prefix;

        public SourceFont(UIFont font, string prefix)
        {
            this.font = font;
            this.prefix = prefix;
        }
    }

	private const string DefaultLanguagePrefix = "Default";
	
	private static FontLoader instance;

	/// <summary>
	/// Map, where key is current style name and value is list of fonts of this style name. Different fonts may be wrapped in one style -
	///  for example first is used for ascii and second is used for chinese.
	/// </summary>
	private SortedDictionary<string, List<UIFont>> fontStyles = new SortedDictionary<string, List<UIFont>>();
	
	// Holds sources for fonts. Various language dependant versions of fonts are stored here.
    private SortedDictionary<string, SourceFont> sourceFonts = new SortedDictionary<string, SourceFont>();


	/// <summary>
	/// The only instance is created lazily by Instance and subscribes here for its whole lifetime.
	/// </summary>
	private FontLoader()
	{
        Language.onLanguageChange += onLanguageChange;
	}
	
	/// <summary>
	/// Returns null for any amount type other than gold or crystal.
	/// </summary>
	public static string AmountToSmiley(Epic.DataCommon.Types.AmountType type)
	{
		switch (type)
		{
			case Epic.DataCommon.Types.AmountType.Gold:
				return FontLoader.Coins;
			case Epic.DataCommon.Types.AmountType.Crystal:
				return FontLoader.Crystals;
			default:
				return null;
		}
	}

	public static FontLoader Instance 
	{
		get 
		{
			if(instance == null)
			{
				instance = new FontLoader();
			}

			return instance;
		}
	}
	
	/// <summary>
	/// This method registers the fonts of an agent in the fonts manager, grouped by their style name.
	/// </summary>
	/// <param name="agent">Agent holding the fonts to register.</param>
	public void RegisterAgent(FontLoaderAgent agent)
	{
		// For each font in the agent.
		foreach(UIFont font in agent.fonts)
		{
			// The current name is determined..
            var currentName = !font.isEmoticonsFont ? 
                StripFontNameFromPath(font.replacement.name) : StripFontNameFromPath(font.emoticonsDynamicFont.name);
            
            // If there are fonts with the same name in fontManager...
            List<UIFont> list;
            // A style collects every registered UIFont whose source name strips to the same key.
            // The same font is not added twice.
            if(fontStyles.TryGetValue(currentName, out list))
            {
                // Fonts is added to the fontManager, if it is not there already.
                if(!list.Contains<UIFont>(font))
                {
                    list.Add(font);
                }
            }
            else 
            {
                // The font is added to the fontManager to a new list.
                fontStyles[currentName] = new List<UIFont>() { font };
            }
		}
		
        // If the language is already initialized, fonts are updated to use the current language.
        if (Language.Initialized)
		{
			// Before the language is initialized, fonts are left alone until the first language
			// change.
			UpdateFonts();
		}
    }

    /// <summary>
    /// Updates the font so the given style name is set to the correct font for the current language.
    /// </summary>
    /// <returns><c>true</c>, if font was updated, <c>false</c> otherwise.</returns>
    /// <param name="fontName">Font name.</param>
    private bool UpdateFont(string fontName)
    {
        // Chinese variants share one prefix, so switching between them does not reload fonts.
        var languagePrefix = LanguageToPrefix(Language.CurrentLanguage());

        bool isDirty = false;
        
        // Trys to find the source of the style, if not found, an empty source is created.
        SourceFont sourceFont;
        sourceFonts.TryGetValue(fontName, out sourceFont);
        // A new source starts with an empty prefix so that it differs from any real language
        // prefix and the first update tries a load.
        if (sourceFont == null)
        {
            sourceFont = new SourceFont(null, string.Empty);
            sourceFonts[fontName] = sourceFont;
        }

        // Only want to update sources for the font if the language prefix it is different.
        if (!sourceFont.prefix.Equals(languagePrefix))
        {
            UIFont loadedFont = LoadFont(languagePrefix, fontName);

            // If the font for the language is not found, fallback on the default prefix.
            if (loadedFont == null && !sourceFont.prefix.Equals(DefaultLanguagePrefix))
            {
                languagePrefix = FontLoader.DefaultLanguagePrefix;
                loadedFont = LoadFont(languagePrefix, fontName);
            }

            // If new font is found / should be used - it is stored in the appropiate source and is marked as dirty.
            if (loadedFont != null)
            {
                sourceFont.font = loadedFont;
                sourceFont.prefix = languagePrefix;
                isDirty = true;
            }
        }


        // Fails only when this style has never had any font loaded.
        if(sourceFont.font == null)
        {
            Log.e("FontLoader Error. Failed to load font for style '" + fontName + "'; language is " + Language.CurrentLanguage().ToString());
            return false;
        }


        if (isDirty)
        {
            // For each font in the font style, that is dirty...
            foreach (UIFont font in this.fontStyles[fontName])
            {
                // Finds all active labels in scene and detaches the font from them if they use the font to be updated.
                UILabel[] labels = NGUITools.FindActive<UILabel>();
                List<UILabel> foundLabels = new List<UILabel>();
                for (int i = 0, imax = labels.Length; i < imax; ++i)
                {
                    UILabel lbl = labels[i];

                    if (UIFont.CheckIfRelated(font, lbl.font))
                    {
                        foundLabels.Add(lbl);
                        // Labels are detached before the font changes and reattached after
                        // MarkAsDirty, so they rebuild with the new font.
                        lbl.font = null;
                    }
                }

                // Update the found labels and the font - with the new font.
                if (font.isEmoticonsFont)
                {
                    font.emoticonsDynamicFont = null;
                    font.dynamicFont = null;
                    font.emoticonsDynamicFont = sourceFont.font;
                    // Read from the emoticons font, so that font has to be assigned first.
                    font.dynamicFont = font.emoticonsDynamicFont.dynamicFont;
                    font.dynamicFontSize = font.emoticonsDynamicFont.dynamicFontSize;
                    font.verticalOffset = sourceFont.font.verticalOffset;
                    font.verticalSpacing = sourceFont.font.verticalSpacing;
                    font.horizontalSpacing = sourceFont.font.horizontalSpacing;
                }
                else
                {
					font.replacement = sourceFont.font;
				}

                font.MarkAsDirty();

                foreach (UILabel lbl in foundLabels)
                {
                    lbl.font = font;
                }
            }
        }
	

        return isDirty;	    
    }

    /// <summary>
    /// Loads font file for language prefix and font name in the form of Font_{LANGUAGE_PREFIX}_fontname.prefab
    /// </summary>
    /// <param name="languagePrefix">Prefix of the language for which the font must be loaded.</param>
    /// <param name="fontName">Name of font to load.</param>
    private static UIFont LoadFont(string languagePrefix, string fontName)
    {
        // For prefix "ZH" and name "Title" this loads resource "Font_ZH_Title". Returns null when
        // the resource is missing or has no UIFont.
        GameObject go = Resources.Load("Font_" + languagePrefix + "_" + fontName, typeof(GameObject)) as GameObject;
        return go != null ? go.GetComponent<UIFont>() : null;
    }

    /// <summary>
    /// Loads font file for language and font name in the form of Font_{LANGUAGE_PREFIX}_fontname.prefab
    /// If no font is loaded with proper language, it will load with the default language prefix.
    /// </summary>
    /// <param name="lang">Language for which the font must be loaded.</param>
    /// <param name="fontName">Name of font to load.</param>
    public static UIFont LoadFontForLanguage(Epic.DataCommon.Types.LanguageCode lang, string fontName)
    {
        string prefix = LanguageToPrefix(lang);
		UIFont uifont = LoadFont(prefix, fontName);
		if(uifont == null)
		{
			uifont = LoadFont(FontLoader.DefaultLanguagePrefix, fontName);
		}
		return uifont;
    }

    /// <summary>
    /// Called when language is changed.
    /// </summary>
    private void onLanguageChange()
    {
        UpdateFonts();
    }

    private void UpdateFonts()
    {
        // Updates all fonts in the manager
        foreach (string fontName in fontStyles.Keys)
        {
            UpdateFont(fontName);
        }
        // Frees fonts from the previous language once no label or font refers to them any longer.
        Resources.UnloadUnusedAssets();
    }

    // Takes a path and strips the font name from it.
    public static string StripFontNameFromPath(string path)
    {
        // Splits at the first two underscores only. "Font_ZH_Title_Big" gives "Title_Big". A name
        // with fewer than two underscores throws.
        string[] parts = path.Split(new[] { '_' }, 3);
        return parts[2];
    }

    private static string LanguageToPrefix(Epic.DataCommon.Types.LanguageCode lang)
    {
        if (lang == Epic.DataCommon.Types.LanguageCode.NONE)
        {
            return string.Empty;
        }
		if(lang == Epic.DataCommon.Types.LanguageCode.ZH_CN)
		{
            return "ZH";
		}
		if(lang == Epic.DataCommon.Types.LanguageCode.ZH_TW)
		{
            return "ZH";             
		}
        // All other languages use their enum name as the prefix.
        return lang.ToString();
    }
}
