using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// What players may not write: the banned words, starred out of chat messages and refused in names,
/// and the prohibited IDs, the names that no player may take. Both lists ship with the game as
/// Resources/Autobanning/BannedWords.txt and ProhibitedIDs.txt, one entry a line.
/// </summary>
public static class Autobanning
{
    private static List<string> bannedWords = new List<string>();
    private static List<string> prohibitedIDs = new List<string>();

    public static void LoadBannedWords()
    {
        bannedWords = ReadList("BannedWords");
    }

    public static void LoadProhibitedIDs()
    {
        prohibitedIDs = ReadList("ProhibitedIDs");
    }

    /// <summary>
    /// The message with each banned word, in any case, replaced by as many stars.
    /// </summary>
    public static string FilterMessage(string message)
    {
        foreach (string word in bannedWords)
        {
            message = Regex.Replace(message, Regex.Escape(word), match => new string('*', match.Length), RegexOptions.IgnoreCase);
        }
        return message;
    }

    public static bool IsProhibitedID(string name)
    {
        return prohibitedIDs.Exists(id => string.Equals(id, name, StringComparison.OrdinalIgnoreCase));
    }

    private static List<string> ReadList(string name)
    {
        TextAsset list = (TextAsset)Resources.Load("Autobanning/" + name, typeof(TextAsset));
        return new List<string>(list.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)).FindAll(entry => entry.Trim().Length > 0);
    }
}
