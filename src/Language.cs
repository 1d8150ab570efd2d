using System;
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The game's texts in the player's language. Each language's table ships with the game as
/// Resources/Languages/&lt;language&gt;.txt: "[Sheet]" lines open a sheet, "Key=Text" lines follow ("\n"
/// in a text is a line break). A key is asked for as "Sheet:Key", or as "Key" alone, which finds it in
/// whichever sheet holds it first. A language without a table of its own shows the default one's texts;
/// a key that no table holds shows as itself.
/// </summary>
public static class Language
{
    private const string LanguageKey = "Language";

    private static Dictionary<string, string> texts;
    private static LanguageCode currentLanguage;

    /// <summary>
    /// Told when the texts are loaded, so that what shows texts can read them again.
    /// </summary>
    public static event Action onLanguageChange;

    public static bool Initialized
    {
        get { return texts != null; }
    }

    public static LanguageCode CurrentLanguage()
    {
        Load();
        return currentLanguage;
    }

    public static bool Has(string key)
    {
        Load();
        return texts.ContainsKey(key);
    }

    public static string Get(string key)
    {
        Load();
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public static string Get(string key, string sheet)
    {
        return Get(sheet + ":" + key);
    }

    public static string GetFormatted(string key, params object[] args)
    {
        return string.Format(Get(key), args);
    }

    public static string GetFormattedFromSheet(string key, string sheet, params object[] args)
    {
        return string.Format(Get(key, sheet), args);
    }

    private static void Load()
    {
        if (texts != null)
        {
            return;
        }
        currentLanguage = (LanguageCode)Keys.GetInt(LanguageKey, (int)GameParams.DefaultLanguage);
        texts = new Dictionary<string, string>();
        TextAsset table = Resources.Load("Languages/" + currentLanguage, typeof(TextAsset)) as TextAsset
            ?? (TextAsset)Resources.Load("Languages/" + GameParams.DefaultLanguage, typeof(TextAsset));
        string sheet = string.Empty;
        foreach (string line in table.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
        {
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                sheet = line.Substring(1, line.Length - 2);
                continue;
            }
            int separator = line.IndexOf('=');
            if (separator <= 0)
            {
                continue;
            }
            string key = line.Substring(0, separator);
            string text = line.Substring(separator + 1).Replace("\\n", "\n");
            texts[sheet + ":" + key] = text;
            if (!texts.ContainsKey(key))
            {
                texts[key] = text;
            }
        }
        if (onLanguageChange != null)
        {
            onLanguageChange();
        }
    }
}
