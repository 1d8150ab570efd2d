/*
 * Runs a scripted conversation in which talkers are registered as DialogPanel instances and
 * phrases refer to them by index. Start launches a coroutine on the supplied MonoBehaviour that
 * shows each phrase, waits, hides it and chains into the next phrase. Builder methods return the
 * same instance so they can be chained, and talkers and phrases must be added before Start. Every
 * ending (last phrase reached, EndDialog, or a talker panel destroyed) goes through
 * CallFinishHandle, which sets isFinished so pending coroutine steps stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialog2 
{
    /// <summary>
    /// Seconds waited before a click can advance a phrase whose time is zero or less.
    /// </summary>
    private const float defaultPhraseTime = 0.25f;
    private List<Dialog.Phrase> phrases = new List<Dialog.Phrase>();
    private List<DialogPanel> talkers = new List<DialogPanel>();

    public Dialog2(MonoBehaviour agent, bool needActionOnDestroy = false)
    {
        isNeedActionOnPanelDestroy = needActionOnDestroy;
        this.agent = agent;
    }

    /// <summary>
    /// Uses the block's existing panel and, unlike the GameObject overload, never registers this
    /// dialog for destroy notification.
    /// </summary>
    public Dialog2 AddTalker(DialogBlock block, float yOffset = 1.5f)
    {
        block.dialogPanel.Hide();
        talkers.Add(block.dialogPanel);
        return this;
    }

    /// <summary>
    /// Reuses a DialogPanel already on the unit, or instantiates the UI prefab as its child,
    /// yOffset above it. Phrases address talkers by the order of AddTalker calls, starting at 0.
    /// </summary>
    public Dialog2 AddTalker(GameObject unit, float yOffset = 1.5f)
    {
        DialogPanel panel = unit.GetComponent<DialogPanel>();
        if (panel == null)
        {
            panel = (Object.Instantiate(UIManager.Instance.DialogPanelPrefab) as GameObject).GetComponent<DialogPanel>();
            panel.transform.parent = unit.transform;
            panel.transform.localPosition = new Vector3(0, yOffset, 0);
        }

        if (isNeedActionOnPanelDestroy)
        {
            // The panel then calls OnTalkerDestroy when destroyed, which ends the dialog.
            panel.StoreDialog(this);
        }

        panel.Hide();
        talkers.Add(panel);
        return this;
    }

    /// <summary>
    /// A time of 0 makes the phrase wait for a mouse click instead of a fixed delay.
    /// </summary>
    public Dialog2 AddPhrase(int talker, string phraseKey, float time = 0)
    {
        return AddPhrase(new Dialog.Phrase(talker, phraseKey, time));
    }

    public Dialog2 AddPhrase(int talker, Dialog.MultilanguageText text, float time = 0)
    {
        return AddPhrase(new Dialog.Phrase(talker, text, time));
    }

    public Dialog2 AddPhrase(Dialog.Phrase phrase)
    {
        phrases.Add(phrase);
        return this;
    }

    public Dialog2 OnPhraseStart(OnPhraseStart onPhraseStart)
    {
        this.onPhraseStart = onPhraseStart;
        return this;
    }

    public Dialog2 OnFinish(OnDialogFinished onDialogFinished)
    {
        this.onDialogFinished = onDialogFinished;
        return this;
    }

    public bool IsFinished
    {
        get { return isFinished; }
    }

    public static Dialog2 Create(MonoBehaviour agent, bool needActionOnDestroy = false)
    {
        return new Dialog2(agent, needActionOnDestroy);
    }

    /// <summary>
    /// Resets everything so the same object can be refilled, as DialogLibrary.InitDialog does.
    /// </summary>
    public void Clear()
    {
        phrases.Clear();
        talkers.Clear();
        onDialogFinished = null;
        onPhraseStart = null;
        isFinished = false;
    }

    public void EndDialog()
    {
        foreach (var talker in talkers)
        {
            talker.Hide();
        }
        CallFinishHandle();
    }

    public void OnTalkerDestroy(DialogPanel panel)
    {
        // Removing the panel first keeps EndDialog from calling Hide on the destroyed panel.
        talkers.Remove(panel);
        EndDialog();
    }

    public void Start()
    {
        agent.StartCoroutine(NextPhrase(0));
    }

    /// <summary>
    /// Each phrase runs as its own coroutine that starts and yields on the next one, so nesting
    /// grows by one level per phrase. currentPhrase must be a valid index, and an empty phrase list
    /// throws at index 0.
    /// </summary>
    private System.Collections.IEnumerator NextPhrase(int currentPhrase)
    {
        if (isFinished)
        {
            yield break;
        }

        Dialog.Phrase phrase = phrases[currentPhrase];

        // phrase.talker is an index into talkers, so it must be below the number of AddTalker
        // calls.
        talkers[phrase.talker].ShowPhrase(phrase.Text);
        if (onPhraseStart != null)
        {
            onPhraseStart.Invoke(currentPhrase);
        }

        foreach (var action in phrase.actions)
        {
            action.Invoke();
        }

        // Example: time 3 waits three seconds; time 0 waits 0.25 s, then checks every frame until
        // the left mouse button is released.
        if (phrase.time > 0)
        {
            yield return new WaitForSeconds(phrase.time);
        }
        else
        {
            yield return new WaitForSeconds(defaultPhraseTime);
            do
            {
                yield return null;
            }
            while (!Input.GetMouseButtonUp(0));
        }

        // The dialog may have ended while waiting, and then hiding and finishing again is skipped.
        if (isFinished)
        {
            yield break;
        }

        talkers[phrase.talker].Hide();
        // With 3 phrases, index 2 is the last one and goes to CallFinishHandle instead of
        // recursing.
        if (currentPhrase < phrases.Count - 1)
        {
            yield return agent.StartCoroutine(NextPhrase(currentPhrase + 1));
        }
        else
        {
            CallFinishHandle();
        }
    }

    /// <summary>
    /// The flag is set before the callback so the callback sees IsFinished as true. Nulling the
    /// callback keeps a later EndDialog from invoking it a second time.
    /// </summary>
    private void CallFinishHandle()
    {
        isFinished = true;
        if (onDialogFinished != null)
        {
            onDialogFinished();
            onDialogFinished = null;
        }
    }

    private OnDialogFinished onDialogFinished;
    private OnPhraseStart onPhraseStart;
    private bool isFinished;
    private MonoBehaviour agent;
    private bool isNeedActionOnPanelDestroy;
}
