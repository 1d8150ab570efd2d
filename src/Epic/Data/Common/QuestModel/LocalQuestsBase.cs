using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// The quests that the client keeps itself (LocalQuests), and where each stands for the player:
    /// AccountState.LocalQuestStatus holds a group of 21 bits for each LocalQuestStatus up to Reward
    /// (accepted, completed, rewarded), a quest's bit in each at its id. The server keeps the same
    /// bits (ChangeLocalQuest).
    /// </summary>
    public static class LocalQuestsBase
    {
        private const int GroupSize = 21;

        /// <summary>
        /// The templates: a purchase quest's data is the ids of the items that it accepts.
        /// </summary>
        private static readonly LocalQuestTemplate[] templates =
        {
            Template(LocalQuests.ChangeLeader, QuestType.ChangeLeader, NpcType.ChangeLeader, HeroType.Any),
            Template(LocalQuests.UpgradeAxe, QuestType.UpgradeItem, NpcType.WeaponUpgrade, HeroType.AxeMan),
            Template(LocalQuests.UpgradeSword, QuestType.UpgradeItem, NpcType.WeaponUpgrade, HeroType.SwordsMan),
            Template(LocalQuests.UpgradeBow, QuestType.UpgradeItem, NpcType.WeaponUpgrade, HeroType.Archer),
            Template(LocalQuests.BuyScroll, QuestType.PurchaseQuest, NpcType.ScrollTrader, HeroType.Any, BaseItemType.DamageX10),
            Template(LocalQuests.BuyArmorWarrior, QuestType.PurchaseQuest, NpcType.WeaponTrader, HeroType.AxeMan, BaseItemType.LeatherT1),
            Template(LocalQuests.BuyArmorSwordsman, QuestType.PurchaseQuest, NpcType.WeaponTrader, HeroType.SwordsMan, BaseItemType.FabricT1),
            Template(LocalQuests.BuyAxe, QuestType.PurchaseQuest, NpcType.WeaponTrader, HeroType.AxeMan, BaseItemType.AxeT0),
            Template(LocalQuests.BuySword, QuestType.PurchaseQuest, NpcType.WeaponTrader, HeroType.SwordsMan, BaseItemType.SwordT0),
            Template(LocalQuests.UpgradeSkillAxeman, QuestType.UpgradeSkill, NpcType.SkillUpgrade, HeroType.AxeMan),
            Template(LocalQuests.UpgradeSkillSwordsman, QuestType.UpgradeSkill, NpcType.SkillUpgrade, HeroType.SwordsMan),
            Template(LocalQuests.UpgradeSkillArcher, QuestType.UpgradeSkill, NpcType.SkillUpgrade, HeroType.Archer),
            Template(LocalQuests.Elevator, QuestType.Elevator, NpcType.ElevatorPlace, HeroType.Any),
        };

        /// <summary>
        /// The quests not rewarded yet.
        /// </summary>
        public static IEnumerable<LocalQuestTemplate> Available
        {
            get
            {
                foreach (LocalQuestTemplate template in templates)
                {
                    if (!IsRewarded(template.id))
                    {
                        yield return template;
                    }
                }
            }
        }

        public static bool IsAccepted(int localId)
        {
            return Is(LocalQuestStatus.Accept, localId);
        }

        public static bool IsCompleted(int localId)
        {
            return Is(LocalQuestStatus.Complet, localId);
        }

        public static bool IsRewarded(int localId)
        {
            return Is(LocalQuestStatus.Reward, localId);
        }

        /// <summary>
        /// Tells the server that the quest is done.
        /// </summary>
        public static void Complete(int localId, OperationHandler handler)
        {
            Change(localId, LocalQuestStatus.Complet, handler);
        }

        /// <summary>
        /// Tells the server the quest's new status; its reply brings the player's quest bits, and the
        /// handler gets it.
        /// </summary>
        public static void Change(int localId, LocalQuestStatus status, OperationHandler handler)
        {
            OperationHandler onReply = null;
            onReply = (response) =>
            {
                CustomNetwork.onQuestLocalHandler -= onReply;
                if (response.ReturnCode == 0)
                {
                    AccountState.LocalQuestStatus = (long)response.Parameters[ParameterCode.LocalQuests];
                }
                handler(response);
            };
            CustomNetwork.onQuestLocalHandler += onReply;
            CustomNetwork.RequestLocalQuest(localId, status);
        }

        private static bool Is(LocalQuestStatus status, int localId)
        {
            return AccountState.LocalQuestStatus.BitIsSet((int)status * GroupSize + localId);
        }

        private static LocalQuestTemplate Template(LocalQuests id, QuestType type, NpcType npc, HeroType hero, params BaseItemType[] items)
        {
            LocalQuestTemplate template = new LocalQuestTemplate();
            template.id = (int)id;
            template.type = type;
            template.npc = npc;
            template.hero = hero;
            if (items.Length > 0)
            {
                template.data = new object[] { System.Array.ConvertAll(items, item => (int)item) };
            }
            return template;
        }
    }
}
