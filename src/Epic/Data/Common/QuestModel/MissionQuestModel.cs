/*
 * Client-side quests whose rewards, routing and progress come from fixed tables and
 * LocalQuestsBase rather than from server data. CreateFromTemplate turns a LocalQuestTemplate into
 * one of five LocalQuest subtypes and gives it the same id as Id, LocalId and TextId base. Status
 * reads progress by LocalId, GetReward looks up a fixed table by Id, and once a quest is accepted,
 * the Destination property in BaseQuest falls through to each subtype's GetDestinationInternal.
 * PurchaseQuestModel keeps accepted item ids in data slot 0 and routes by the first of them.
 * MissionQuestModel stores a target mission in slot 0 and routes straight to it.
 */
using Epic.Data.Common.QuestModel;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

using UnityEngine;
using System;
namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// Quest defined by client templates, whose progress is read from LocalQuestsBase by LocalId
    /// rather than from AvailableTime.
    /// </summary>
    public abstract class LocalQuest : BaseQuest
    {
        protected LocalQuest()
            : base()
        {

        }

        /// <summary>
        /// Local id particular to each quest type specified by Parameters.LocalQuests
        /// </summary>
        public int LocalId { get; set; }

        /// <summary>
        /// Sealed to true for every LocalQuest subtype, since none of them overrides it again.
        /// </summary>
        public override bool IsLocal
        {
            get
            {
                return true;
            }
        }


        public override List<QuestRewardItem> GetReward()
        {
            // Rewards are keyed by Id cast to LocalQuests; ids with no case give an empty list.
            return GetReward((LocalQuests)Id);
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }
        /// <summary>
        /// Static, so the table can be read without a quest instance. Each case appends Gold first
        /// and then Crystal where both apply. For example, BuyArmorWarrior gives two entries, Gold
        /// 350 and Crystal 1. Any LocalQuests value without a case returns an empty list.
        /// </summary>
        public static List<QuestRewardItem> GetReward(LocalQuests localQuestId)
        {
            var reward = new List<QuestRewardItem>();

            switch (localQuestId)
            {
                case LocalQuests.ChangeLeader:
                    AddItem(reward, QuestRewardType.Gold, 250);
                    break;

                case LocalQuests.UpgradeAxe:
                case LocalQuests.UpgradeSword:
                case LocalQuests.UpgradeBow:
                    AddItem(reward, QuestRewardType.Gold, 500);
                    break;

                case LocalQuests.BuyScroll:
                    AddItem(reward, QuestRewardType.Gold, 100);
                    break;

                case LocalQuests.BuyRing1:
                    AddItem(reward, QuestRewardType.Gold, 50);
                    break;
                case LocalQuests.BuyRing3:
                    AddItem(reward, QuestRewardType.Gold, 100);
                    break;
                case LocalQuests.BuyRing5:
                    AddItem(reward, QuestRewardType.Gold, 150);
                    break;
                case LocalQuests.BuyRing7:
                    AddItem(reward, QuestRewardType.Gold, 250);
                    break;

                // The three armor purchases and the three weapon purchases are the only cases that
                // also grant a crystal.
                case LocalQuests.BuyArmorWarrior:
                case LocalQuests.BuyArmorSwordsman:
                case LocalQuests.BuyArmorArcher:
                    AddItem(reward, QuestRewardType.Gold, 350);
                    AddItem(reward, QuestRewardType.Crystal, 1);
                    break;

                case LocalQuests.BuyAxe:
                case LocalQuests.BuySword:
                case LocalQuests.BuyBow:
                    AddItem(reward, QuestRewardType.Gold, 250);
                    AddItem(reward, QuestRewardType.Crystal, 1);
                    break;

                case LocalQuests.UpgradeSkillAxeman:
                case LocalQuests.UpgradeSkillSwordsman:
                case LocalQuests.UpgradeSkillArcher:
                    AddItem(reward, QuestRewardType.Gold, 500);
                    break;
                case LocalQuests.Elevator:
                    AddItem(reward, QuestRewardType.Gold, 100);
                    break;
            }

            return reward;
        }

        /// <summary>
        /// AvailableTime is never read here, so the base MarkAccepted, MarkCompleted and similar
        /// calls do not change a local quest's status, and NotAvailable is never returned.
        /// </summary>
        public override QuestStatus Status
        {
            get
            {
                // Checks are ordered from furthest progress: rewarded, then completed; quests
                // whose initial status is not Available count as accepted automatically.
                if (LocalQuestsBase.IsRewarded(LocalId)) return QuestStatus.Rewarded;
                else if (LocalQuestsBase.IsCompleted(LocalId)) return QuestStatus.Completed;
                else if(GetInitialStatus() != QuestStatus.Available) return QuestStatus.Accepted;
                else if(!LocalQuestsBase.IsAccepted(LocalId)) return QuestStatus.Available;
                return QuestStatus.Accepted;
            }
        }

        public override string Objective
        {
            get
            {
                return Language.Get(this.TextId + ".Objective", "Quests");
            }
        }

        /// <summary>
        /// Initializes a quest from a LocalQuestsModel.LocalQuestTemplate
        /// </summary>
        public static BaseQuest CreateFromTemplate(LocalQuestTemplate t)
        {
            LocalQuest quest = null;

            // An unknown type is logged and still yields a PurchaseQuestModel. Its accessors then
            // expect slot 0 of the template data to hold an int array.
            switch (t.type)
            {
                case QuestType.ChangeLeader:
                    quest = new ChangeLeaderQuestModel();
                    break;
                case QuestType.Elevator:
                    quest = new ElevatorQuestModel();
                    break;
                case QuestType.UpgradeItem:
                    quest = new UpgradeQuestModel();
                    break;
                case QuestType.UpgradeSkill:
                    quest = new UpgradeSkillQuestModel();
                    break;
                case QuestType.PurchaseQuest:
                    quest = new PurchaseQuestModel();
                    break;
                default:
                    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to create quest from template: {0}.", t.type);
                    quest = new PurchaseQuestModel();
                    break;
            }

            // Narrowed through byte, so template ids above 255 wrap; TextId is 100 + id, e.g. id 5
            // gives 105.
            quest.Id = (byte)t.id;
            // LocalId is always set equal to Id here, so GetReward's lookup by Id and Status's
            // lookup by LocalId refer to the same quest.
            quest.LocalId = (byte)t.id;
            quest.Npc = t.npc;
            quest.ForHeroType = t.hero;
            quest.TextId = 100 + ((byte)t.id);
            // Shares the template's array, so SetData on one quest also changes the template.
            quest.data = t.data;
            return quest;
        }
    }

    /// <summary>
    /// Once accepted, it routes to the leader-change NPC. Its objective text is filled with that
    /// NPC's name and the title of the NPC's location.
    /// </summary>
    public class ChangeLeaderQuestModel : LocalQuest
    {
        public ChangeLeaderQuestModel()
        {
        }

        public override string Objective
        {
            get
            {
                const NpcType npcType = NpcType.ChangeLeader;
                return Language.GetFormattedFromSheet(TextId + ".Objective", "Quests", npcType.Name(), MissionDetails.GetTitle(npcType.Location().ToString()));
            }
        }

        public override QuestType Type
        {
            get { return QuestType.ChangeLeader; }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.ChangeLeader);
        }
    }

    /// <summary>
    /// Uses one fixed objective key instead of the TextId-based key, so every upgrade-item quest
    /// shows the same objective text. It routes to the weapon upgrade NPC.
    /// </summary>
    public class UpgradeQuestModel : LocalQuest
    {
        public UpgradeQuestModel()
        {
        }

        public override string Objective
        {
            get
            {
                return Language.Get("Quests:UpgradeQuest.Objective");
            }
        }

        public override QuestType Type
        {
            get { return QuestType.UpgradeItem; }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.WeaponUpgrade);
        }
    }

    public class UpgradeSkillQuestModel : LocalQuest
    {
        public UpgradeSkillQuestModel()
        {
        }

        /// <summary>
        /// Maps the three skill-upgrade ids to their hero types. Any other Id logs an error and
        /// falls back to AxeMan, so Objective can still be formatted.
        /// </summary>
        public HeroType Hero
        {
            get
            {
                switch ((LocalQuests)Id)
                {
                    case LocalQuests.UpgradeSkillAxeman:
                        return HeroType.AxeMan;
                    case LocalQuests.UpgradeSkillSwordsman:
                        return HeroType.SwordsMan;
                    case LocalQuests.UpgradeSkillArcher:
                        return HeroType.Archer;
                    default:
                        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect upgrade skill quest: {0}.", (LocalQuests)Id);
                        return HeroType.AxeMan;
                }
            }
        }

        public override string Objective
        {
            get
            {
                return Language.GetFormatted("Quests:UpgradeSkillQuest.Objective", Hero.Name());
            }
        }

        public override QuestType Type
        {
            get { return QuestType.UpgradeSkill; }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.SkillUpgrade);
        }
    }

    /// <summary>
    /// Keeps LocalQuest's TextId-keyed objective and only supplies a type and a destination.
    /// </summary>
    public class ElevatorQuestModel : LocalQuest
    {
        public ElevatorQuestModel()
        {
        }

        public override QuestType Type
        {
            get { return QuestType.Elevator; }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.ElevatorPlace);
        }
    }

    public class PurchaseQuestModel : LocalQuest
    {
        /// <summary>
        /// Protected, so a subtype can set it to replace the item that Item otherwise builds from
        /// ItemIds[0].
        /// </summary>
        protected InvGameItem cachedItem;

        public PurchaseQuestModel()
        {
        }

        protected InvGameItem Item
        {
            get
            {
                // cachedItem is never assigned here, so a new item is built from the first id on
                // each read; an empty ItemIds throws.
                return cachedItem ?? new InvGameItem(ItemIds[0]);
            }
        }

        /// <summary>
        /// Each read goes through GetData. For template-created quests this is the template's own
        /// array, so every quest built from the same template sees the same ids.
        /// </summary>
        public int[] ItemIds
        {
            get { return GetDataIntArray(0); } // item ids
        }

        public override QuestType Type
        {
            get { return QuestType.PurchaseQuest; }
        }

        protected override List<DataType> GetDataDescription()
        {
            // Slot 0 holds the accepted item ids as an int array.
            return ByteParser.Create(DataType.IntArray);
        }

        /// <summary>
        /// Resolves the destination NPC first, so the objective names the same trader that routing
        /// sends the player to. For example, item 139 with a ring or scroll slot names the castle
        /// scroll trader.
        /// </summary>
        public override string Objective
        {
            get
            {
                var npcType = GetDestinationInternal().npc;

                // The [ffffff]...[-] wrappers are NGUI colour tags that render each value in
                // white.
                return Language.GetFormatted("Quests:PurchaseQuest.Objective", 
                    string.Format("[ffffff]{0}[-]", Item.name),
                    string.Format("[ffffff]{0}[-]", npcType.Name()),
                    string.Format("[ffffff]{0}[-]", MissionDetails.GetTitle(npcType.Location().ToString())));
            }
        }

        /// <summary>
        /// Builds a new object on every read and loads the atlas through Resources.Load each time.
        /// It shows only the first item's icon, and spriteText has one slot left null.
        /// </summary>
        public override VisualObjective VisualObjective
        {
            get { return new VisualObjective { 
                atlas = (UIAtlas)Resources.Load("WeaponAtlas", typeof(UIAtlas)), 
                spriteNames =  new string[] {Item.baseItem.iconName}, 
                spriteText = new string[1] 
            }; }
        }

        /// <summary>
        /// Scans the whole array, so any listed id is accepted, even though routing and the
        /// objective use only the first id. An empty array returns false.
        /// </summary>
        public bool AcceptsItem(int itemId)
        {
            foreach (int i in ItemIds)
            {
                if (itemId == i)
                    return true;
            }
            return false;
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            // Routes by the first item's slot; only the item id 139 is sent to the castle scroll
            // trader.
            switch (Item.baseItem.slot)
            {
                case SlotType.Weapon:
                case SlotType.Armor:
                    return new RoutingDestination(NpcType.WeaponTrader);
                case SlotType.Ring:
                case SlotType.Scroll:
                    if (ItemIds[0] == 139)
                    {
                        return new RoutingDestination(NpcType.CastleScrollTrader);
                    }
                    return new RoutingDestination(NpcType.ScrollTrader);
                case SlotType.Wings:
                    return new RoutingDestination(NpcType.Griffon);
                // Slots with no case are logged and fall back to the Mage, matching LocalQuest's
                // inherited default.
                default:
                    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to route purchase quest for item: {0}.", ItemIds[0]);
                    return new RoutingDestination(NpcType.Mage);
            }
        }
    }

    /// <summary>
    /// Quest aimed at a mission stored as an int in slot 0.
    /// </summary>
    public abstract class MissionQuestModel : AbstractBaseQuest, IMissionQuest
    {
        /// <summary>
        /// Slot 0 is described as a single Int, which holds the target mission as its numeric
        /// value.
        /// </summary>
        protected MissionQuestModel()
        {
        }

        public LevelProgressType TargetMission
        {
            get { return (LevelProgressType)GetDataInt(0); }
            // Boxes an int rather than the enum, because GetDataInt unboxes slot 0 with an int
            // cast that throws on a boxed enum. The ByteParser description also declares that slot
            // as Int.
            set { SetData(0, (int)value); }
        }

        protected override List<DataType> GetDataDescription()
        {
            return ByteParser.Create(DataType.Int);
        }

        /// <summary>
        /// Routes to the mission itself rather than to an NPC, using the RoutingDestination
        /// constructor that takes a LevelProgressType.
        /// </summary>
        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(TargetMission);
        }
    }
}
