/*
 * Keeps quest indicators in step with account quest state, on every quest update event and once
 * shortly after Start. The main UI quests button blinks when any NPC-bound quest is completed or
 * available. Each NPC's sign panel then shows completed, new or nothing. The handler is subscribed
 * in Awake and removed in OnDestroy.
 */
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

public class NPCSignController : MonoBehaviour
{
    private void Awake()
    {
        CustomNetwork.onQuestsUpdated += OnQuestsUpdated;
    }

    private void OnDestroy()
    {
        CustomNetwork.onQuestsUpdated -= OnQuestsUpdated;
    }

    private void Start()
    {
        Invoke("UpdateSigns", 0.01f);
    }

    private void UpdateSigns()
    {
        // Runs the same refresh as the network event, passing null since the handler never reads
        // the response.
        OnQuestsUpdated(null);
    }

    private void OnQuestsUpdated(OperationResponse response)
    {
        // Quests with no NPC are ignored, and the first completed or available one is enough to
        // blink.
        bool newActiveQuest = false;
        // Activating sign on Quests button
        foreach (var quest in AccountState.Quests)
        {
            if (quest.Npc == NpcType.None)
            {
                continue;
            }

            if (quest.IsCompleted || quest.IsAvailable)
            {
                newActiveQuest = true;
                break;
            }
        }
        UIManager.TheMainUI.questsButton.Blink = newActiveQuest;

        // Activating NPC signs
        foreach (var npc in BaseGameManager.current.npcList)
        {
            // Null entries and NPCs of type None get no sign update.
            if (npc == null)
            {
                continue;
            }

            if (npc.npcType == NpcType.None)
            {
                continue;
            }

            var hasNewQuest = false;
            var quests = AccountState.FindQuestByNPC(npc.npcType);

            // True when the NPC should show the completed sign: an accepted once-talk quest
            // targets it, or one of its quests is completed.
            var onceQuestNotCompleteTalk = false;
            var onceQuests = AccountState.FindQuestsOfType<NpcTalkQuestModel>(QuestType.OnceNpcTalk);
            foreach (var quest in onceQuests) {
                if (quest.TargetNpc == npc.npcType && quest.IsAccepted) {
                    onceQuestNotCompleteTalk = true;
                    break;
                }
            }

            // sign with quests to complete has a higher priority
            if (!onceQuestNotCompleteTalk)
            {
                // A completed quest ends the scan at once, while available ones only set
                // hasNewQuest, so list order doesn't change the result.
                foreach (var quest in quests)
                {
                    if (quest.IsCompleted)
                    {
                        onceQuestNotCompleteTalk = true;
                        break;
                    }
                    else if (quest.IsAvailable)
                    {
                        hasNewQuest = true;
                    }
                }
            }

            // The first NPCSignPanel anywhere under the NPC is used; NPCs without one are skipped.
            var panel = npc.GetComponentInChildren<NPCSignPanel>();
            if (panel != null)
            {
                if (onceQuestNotCompleteTalk)
                {
                    panel.ShowQuestCompletedSign();
                }
                else if (hasNewQuest)
                {
                    panel.ShowNewQuestSign();
                }
                else
                {
                    panel.HideSign();
                }
            }
        }
    }
}
