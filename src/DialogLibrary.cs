/*
 * Stores named dialog definitions and loads one into a Dialog2 on request. Each Item maps its
 * talker GameObjects to the panel of a DialogBlock child where one exists, and can override every
 * phrase time. InitDialog clears the dialog, then replays the item's talkers, phrases and
 * callbacks into it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogLibrary : MonoBehaviour
{
    private Dictionary<string, Item> items = new Dictionary<string, Item>();

    private void Start()
    {

    }

    public void Clear()
    {
        items.Clear();
    }

    public void Add(string key, Item item)
    {
        // Dictionary.Add throws when the key is already stored.
        items.Add(key, item);
    }

    public void InitDialog(Dialog2 dialog, string key)
    {
        // An unknown key throws KeyNotFoundException before the dialog is touched.
        Item item = items[key];

        dialog.Clear();

        foreach (var talker in item.talkers)
        {
            // For block-based entries the stored object is the panel itself, so the GameObject
            // overload finds its DialogPanel and creates no new one.
            dialog.AddTalker(talker);
        }

        foreach (var phrase in item.phrases)
        {
            dialog.AddPhrase(phrase);
        }

        dialog.OnPhraseStart(item.onPhraseStart);
        dialog.OnFinish(item.onDialogFinished);
    }

    public class Item
    {
        public OnDialogFinished onDialogFinished;
        public OnPhraseStart onPhraseStart;
        public List<GameObject> talkers = new List<GameObject>();
        public List<Dialog.Phrase> phrases = new List<Dialog.Phrase>();

        /// <summary>
        /// A displayTime, when given, is how long each phrase stays up, in place of the phrases' own
        /// times.
        /// </summary>
        public Item(GameObject[] talkers, Dialog.Phrase[] phrases, OnDialogFinished onDialogFinished = null, OnPhraseStart onPhraseStart = null,
            float? displayTime = null)
        {
            // Only direct children are searched, and the first one with a DialogBlock wins.
            // Without one, the talker object itself is kept.
            foreach (var talker in talkers)
            {
                bool find = false;
                foreach (Transform child in talker.transform)
                {
                    DialogBlock block = child.gameObject.GetComponent<DialogBlock>();
                    if (block != null)
                    {
                        this.talkers.Add(block.dialogPanel.gameObject);
                        find = true;
                        break;
                    }
                }

                if (!find)
                {
                    this.talkers.Add(talker);
                }
            }

            foreach (var phrase in phrases)
            {
                // This writes into the caller's phrase objects. displayTime 2 sets every time to
                // 2, while null keeps each phrase's own time.
                phrase.time = displayTime ?? phrase.time;
                this.phrases.Add(phrase);
            }

            this.onDialogFinished = onDialogFinished;
            this.onPhraseStart = onPhraseStart;
        }
    }
}
