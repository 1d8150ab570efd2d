using System.Collections.Generic;
using Epic.DataCommon.Types;

/// <summary>
/// The parts of a dialog (Dialog2, DialogLibrary): its phrases.
/// </summary>
public static class Dialog
{
    /// <summary>A text written out in each language, for a phrase that is not in the language tables.</summary>
    public class MultilanguageText : Dictionary<LanguageCode, string>
    {
    }

    /// <summary>
    /// What one talker (an index into the dialog's talkers) says, for how many seconds (0 waits for
    /// a tap), and what is done as it starts, such as the talker's speech sound.
    /// </summary>
    public class Phrase
    {
        public int talker;
        public float time;
        public DialogAction[] actions;

        private readonly string key;
        private readonly MultilanguageText text;

        public Phrase(int talker, string key, float time = 0, params DialogAction[] actions)
        {
            this.talker = talker;
            this.key = key;
            this.time = time;
            this.actions = actions;
        }

        public Phrase(int talker, MultilanguageText text, float time = 0, params DialogAction[] actions)
            : this(talker, (string)null, time, actions)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text != null ? text[Language.CurrentLanguage()] : Language.Get(key); }
        }
    }
}
