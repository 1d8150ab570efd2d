/*
 * Shows a random greeting when the hero walks into this trigger. A static flag blocks greetings
 * from every trigger for one second after any greeting starts. A per-instance flag blocks repeats
 * from this trigger until its dialog finishes. The sign panel's dialog object speaks when the
 * parent has one.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class DialogTrigger : MonoBehaviour 
{
    public int maxPhraseCount = 1;
    public NpcType npcType;

    private bool dialogShowing;
    private static bool dialogGlobalAvailable = true;

    private NPCSignPanel sign;

    void Start()
    {
       sign = transform.parent.GetComponentInChildren<NPCSignPanel>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (Hero.instance && other.gameObject == Hero.instance.gameObject && !dialogShowing && dialogGlobalAvailable)
        {
            dialogShowing = true;
            dialogGlobalAvailable = false;
            // EnableDialog restores the static flag after one second, even if the phrase turns out
            // to be missing below.
            Invoke("EnableDialog", 1.0f);
            int randomPhraseIndex = Random.Range(0, maxPhraseCount);
            // The integer Random.Range excludes its upper bound. With maxPhraseCount 3 the key
            // ends in HelloMsg0, HelloMsg1 or HelloMsg2. The number after "NPC." is the NpcType's
            // integer value.
            string phraseName = string.Format("NPC:NPC.{0}.HelloMsg{1}", (int) npcType, randomPhraseIndex);
            GameObject dialogTalker = gameObject;

            if (sign != null)
            {
                dialogTalker = sign.dialogPanel.gameObject;
            }
            if (!Language.Has(phraseName))
                return;
            Dialog2.Create(this, false).AddTalker(dialogTalker, 1.5f).AddPhrase(0, phraseName, 3).OnFinish(DialogFinished).Start();

            SoundEffects npcSoundEffect = GetComponent<SoundEffects>();
            if (npcSoundEffect != null)
            {
                npcSoundEffect.PlaySFX("SpeechSFX");
            }
        }
    }

    private void EnableDialog()
    {
        dialogGlobalAvailable = true;
    }

    private void DialogFinished()
    {
        dialogShowing = false;
    }
}
