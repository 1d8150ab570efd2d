/*
 * Holds the shared state of a client-side quest: server fields such as id, NPC, text id and an
 * availability time, plus an array of extra values decoded from bytes. Create picks the concrete
 * subclass from the server's quest type, copies the fields and decodes the extra values using that
 * subclass's GetDataDescription. Subclasses then read and write those values by index through the
 * GetData and SetData helpers. Status is derived from AvailableTime, which holds either a
 * timestamp or a sentinel for accepted or completed quests, and it drives sorting, routing and the
 * Is* flags.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using System.Text;
namespace Epic.Data.Common.QuestModel
{
    public class BaseQuest : IComparable<BaseQuest>
    {
        /// <summary>
        /// Negative sentinels stored in AvailableTime instead of a time; Status checks them before
        /// comparing with Util.Now. AvailableTimeAvailable is 1, which is not above any current
        /// time of 1 or more, so Status falls through to GetInitialStatus.
        /// </summary>
        public const int AvailableTimeAccepted = -2;
        public const int AvailableTimeCompleted = -1;
        public const int AvailableTimeAvailable = 1;

        /// <summary>
        /// Extra per-type values, one slot per entry of GetDataDescription. It is filled lazily
        /// from Binary, or directly by Create.
        /// </summary>
        protected object[] data;

        public long Id { get; set; }

        public NpcType Npc { get; set; }
        public int TextId { get; set; }
        public int RewardLevel { get; set; }
        public int AvailableTime { get; set; }
        public short ForHero { get; set; }

        public HeroType ForHeroType
        {
            get { return (HeroType) ForHero; }
            set { ForHero = (byte) value; }
        }

        /// <summary>
        /// Raw bytes for data. They are only read when data is still null and are only rewritten by
        /// SaveBinary, so SetData alone leaves them stale.
        /// </summary>
        public byte[] Binary { get; set; }

        public BaseQuest()
        {
        }

        #region QuestModel

        // The currently routed quest comes first
        public int CompareTo(BaseQuest other)
        {
            if(Id == other.Id) return 0;

            var routing = QuestRouter.RoutedQuest;
            if(routing != null)
            {
                if(Id == routing.Id) return -1;
                else if(other.Id == routing.Id) return 1;
            }

            var c = Status.CompareTo(other.Status);
            if(c != 0) return -1 * c;
            return -1 * Id.CompareTo(other.Id);
        }

        /// <summary>
        /// The slot must hold a boxed int, because the unboxing cast throws InvalidCastException
        /// for any other boxed type. The same holds for the other typed getters below.
        /// </summary>
        protected int GetDataInt(int index)
        {
            return (int) GetData(index);
        }

        protected byte GetDataByte(int index)
        {
            return (byte) GetData(index);
        }

        protected int[] GetDataIntArray(int index)
        {
            return (int[]) GetData(index);
        }

        protected byte[] GetDataByteArray(int index)
        {
            return (byte[]) GetData(index);
        }
        protected string GetDataString(int index)
        {
            return (string)GetData(index);
        }

        private object GetData(int index)
        {
            CreateDataIfNotExists();

            return data[index];
        }

        protected void SetData(int index, object value)
        {
            CreateDataIfNotExists();

            data[index] = value;
        }

        /// <summary>
        /// Decodes Binary with this subclass's description on first access. Every later read and
        /// write works on the same array until SaveBinary encodes it back.
        /// </summary>
        private void CreateDataIfNotExists()
        {
            if(data == null)
                data = ByteParser.ToObjects(GetDataDescription(), Binary);
        }

        /// <summary>
        /// Must be called after SetData for the change to reach Binary. It encodes with the same
        /// description that was used for decoding.
        /// </summary>
        protected void SaveBinary()
        {
            Binary = ByteParser.ToByteArray(GetDataDescription(), data);
        }

        /// <summary>
        /// The base has no rewards; overrides append to this fresh list, so each call builds a new
        /// list.
        /// </summary>
        public virtual List<QuestRewardItem> GetReward()
        {
            return new List<QuestRewardItem>();
        }

        public virtual QuestType Type {
            get { return QuestType.None; }
        }

        /// <summary>
        /// Produces one "Type:amount; " entry per reward item. For example, 300 gold and 2 crystals
        /// give "Gold:300; Crystal:2; ", with a trailing space.
        /// </summary>
        public string GetRewardStr()
        {
            StringBuilder b = new StringBuilder();
            foreach (var item in GetReward())
            {
                b.AppendFormat("{0}:{1}; ", item.type.ToString(), item.data);
            }
            return b.ToString();
        }

        /// <summary>
        /// Maps each reward type to an inventory item built from a fixed item id and the reward
        /// amount. Types with no case are passed to the single-argument InvGameItem constructor
        /// with the amount alone.
        /// </summary>
        public List<InvGameItem> GetRewardItems()
        {
            List<InvGameItem> r = new List<InvGameItem>();
            foreach (var item in GetReward())
            {
                switch (item.type)
                {
                    case QuestRewardType.Experience:
                        r.Add(new InvGameItem(-5000, item.data));
                        break;
                    case QuestRewardType.Reputation:
                        r.Add(new InvGameItem(-6000, item.data));
                        break;
                    case QuestRewardType.Gold:
                        r.Add(new InvGameItem(-3000, item.data));
                        break;
                    case QuestRewardType.Crystal:
                        r.Add(new InvGameItem(-4000, item.data));
                        break;
                    case QuestRewardType.HealthPotion:
                        r.Add(new InvGameItem(22, item.data));
                        break;
                    case QuestRewardType.ManaPotion:
                        r.Add(new InvGameItem(23, item.data));
                        break;
                    case QuestRewardType.Teeth:
                        r.Add(new InvGameItem(-7000, item.data));
                        break;
                    default:
                        r.Add(new InvGameItem(item.data));
                        break;
                }
            }
            return r;
        }

        public virtual int GetTextId()
        {
            return 0;
        }

        /// <summary>
        /// NPC template from which the quest module takes it's dialogs
        /// </summary>
        public virtual NpcType GetNpc()
        {
            return NpcType.None;
        }

        public virtual QuestStatus GetInitialStatus()
        {
            return QuestStatus.Available;
        }

        public virtual QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.MaxCharacterLevel;
        }

        /// <summary>
        /// Lists the type of each data slot in order. Subclass getters index into data by this
        /// order, so the two must change together.
        /// </summary>
        protected virtual List<DataType> GetDataDescription()
        {
            return new List<DataType>();
        }

        /// <summary>
        /// Quest bound to local game (not to game server)
        /// </summary>
        public virtual bool IsLocal
        {
            get { return false; }
        }

        /// <summary>
        /// Checks the sentinels first, then treats any other AvailableTime as a time. A value above
        /// Util.Now is NotAvailable; otherwise the subclass's initial status applies. For example,
        /// a quest whose initial status is Completed reads as Completed once its time has passed,
        /// without being marked.
        /// </summary>
        public virtual QuestStatus Status
        {
            get
            {
                if(AvailableTime == AvailableTimeCompleted) return QuestStatus.Completed;
                else if(AvailableTime == AvailableTimeAccepted) return QuestStatus.Accepted;
                if(AvailableTime > Util.Now) return QuestStatus.NotAvailable;
                return GetInitialStatus();
            }
        }

        public bool IsCompleted
        {
            get { return Status == QuestStatus.Completed; }
        }

        public bool IsAccepted
        {
            get { return Status == QuestStatus.Accepted; }
        }

        public bool IsAvailable
        {
            get { return Status == QuestStatus.Available; }
        }

        public bool IsNotAvailable
        {
            get { return Status == QuestStatus.NotAvailable; }
        }

        /// <summary>
        /// This is also true for a not-yet-available quest whose initial status is NotAvailable.
        /// </summary>
        public bool IsInitialStatus
        {
            get { return Status == GetInitialStatus(); }
        }

        /// <summary>
        /// True only for a quest that has been accepted and whose type starts as Available. A quest
        /// that starts Accepted can never be refused.
        /// </summary>
        public virtual bool CanRefuse
        {
            get { return IsAccepted && GetInitialStatus() == QuestStatus.Available; }
        }

        public virtual bool IsForRandomHeroes
        {
            get { return false; }
        }

        /// <summary>
        /// Compares against the stored ForHero value; HeroType.Any matches every hero.
        /// </summary>
        public bool CanComplete(HeroType heroType)
        {
            return ForHeroType == HeroType.Any || ForHeroType == heroType;
        }

        public void MarkCompleted()
        {
            AvailableTime = AvailableTimeCompleted;
        }

        public void MarkAccepted()
        {
            AvailableTime = AvailableTimeAccepted;
        }

        public void MarkAvailable()
        {
            AvailableTime = AvailableTimeAvailable;
        }

        /// <summary>
        /// Uses the largest int, so Status reports NotAvailable for as long as Util.Now stays below
        /// it.
        /// </summary>
        public void MarkNotAvailable()
        {
            AvailableTime = Int32.MaxValue;
        }

        /// <summary>
        /// Initial statuses other than Accepted, Completed or Available match no case and leave
        /// AvailableTime unchanged.
        /// </summary>
        public void MarkInitial()
        {
            switch (GetInitialStatus())
            {
                case QuestStatus.Accepted:
                    MarkAccepted();
                    break;
                case QuestStatus.Completed:
                    MarkCompleted();
                    break;
                case QuestStatus.Available:
                    MarkAvailable();
                    break;
            }
        }

        public virtual string Name
        {
            get
            {
                // Builds the key from the TextId property set from the server data, not from the
                // virtual GetTextId.
                return Language.Get(TextId + ".name", "Quests");
            }
        }

        public virtual string Description
        {
            get
            {
                if (this.IsCompleted)
                {
                    // Random.Range with int arguments excludes the upper bound, so one of three
                    // keys, 0 to 2, is picked on each read.
                    return Language.Get("DescriptionCompleted." + UnityEngine.Random.Range(0, 3), "Quests");
                }
                return Language.Get(TextId + ".description", "Quests");
            }
        }

        public virtual string Objective
        {
            // Types that have an objective override this; the base logs an error and returns fixed
            // text.
            get
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect objective for quest: {0}.", this);
                return "None.";
            }
        }

        public virtual VisualObjective VisualObjective
        {
            get { return null; }
        }
        /// <summary>
        /// A hero type mismatch sends the player to the ChangeLeader NPC before anything else.
        /// Completed, Available and None quests lead to the quest's own Npc, and all other states
        /// defer to the subclass.
        /// </summary>
        public RoutingDestination Destination
        {
            get
            {
                if(Hero.Unit != null && ForHeroType != HeroType.Any && Hero.Unit.GetHeroType()!= ForHeroType)
                    return new RoutingDestination(NpcType.ChangeLeader);

                if (this.IsCompleted || this.Status == QuestStatus.Available || this.Status == QuestStatus.None)
                    return new RoutingDestination(this.Npc);

                return GetDestinationInternal();
            }
        }

        protected virtual RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.Mage);
        }
        #endregion

        #region QuestProxy

        /// <summary>
        /// Unknown quest types are logged and still built as DailyBonusQuestModel, so the method
        /// never returns null. It sets data directly from the response bytes, which means Binary is
        /// not consulted and stays unset until SaveBinary runs.
        /// </summary>
        public static BaseQuest Create(QuestResponseData data)
        {
            BaseQuest quest = null;

            switch ((QuestType)data.QuestType)
            {
                case QuestType.DailyMission:
                    quest = new DailyMissionQuestModel();
                    break;
                case QuestType.DailyRaid:
                    quest = new DailyRaidQuestModel();
                    break;
                case QuestType.DailyTower:
                    quest = new DailyTowerQuestModel();
                    break;
                case QuestType.DailyScroll:
                    quest = new DailyScrollQuestModel();
                    break;
                case QuestType.DailyBonus:
                    quest = new DailyBonusQuestModel();
                    break;
                case QuestType.NextLevel:
                    quest = new NextLevelQuestModel();
                    break;
                case QuestType.NextMission:
                    quest = new NextMissionQuestModel();
                    break;
                case QuestType.OnceMission:
                    quest = new NpcMissionQuestModel();
                    break;
                case QuestType.OnceMonsterKill:
                    quest = new NpcKillMobQuestModel();
                    break;
                case QuestType.OnceNpcTalk:
                    quest = new NpcTalkQuestModel();
                    break;
                case QuestType.DailyTavernBonus:
                    quest = new TavernHireQuestModel();
                    break;
                case QuestType.OffLineBonus:
                    quest = new OfflineQuestModel();
                    break;
                case QuestType.GameEvent:
                    quest = new GameEventQuestModel();
                    break;
                case QuestType.FreeGift:
                    quest = new GiftQuestModel();
                    break;
                default:
                    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find quest for: {0}.", (QuestType) data.QuestType);
                    quest = new DailyBonusQuestModel();
                    break;
            }
            quest.Id = data.Id;
            quest.TextId = data.TextId;
            quest.Npc = (NpcType)data.NPCType;
            quest.RewardLevel = data.RewardLevel;
            quest.AvailableTime = data.Available;

            quest.ForHero = data.ForHero;

            quest.data = ByteParser.ToObjects(quest.GetDataDescription(), data.Data);


            Log.i("Create: " + quest);
            return quest;
        }

        /// <summary>
        /// Reads Status and Type, so the output depends on the current time and the subclass.
        /// </summary>
        public override string ToString()
        {
            string dataStr = string.Empty;
            foreach(var d in data)
            {
                dataStr += d + " ";
            }

            return string.Format("Quest: Id={0}, Npc={1}, TextId={2}, Type={3}, Status={4}, RewardLevel={5}, " +
                "AvailableTime={6}, Data={7}, ForHero={8}", 
                Id, Npc, TextId, Type, Status, RewardLevel, AvailableTime, dataStr, ForHeroType);
        }
        /// <summary>
        /// Returns the same list it was given, so calls can be chained or the result ignored.
        /// </summary>
        public static List<QuestRewardItem> AddItem(List<QuestRewardItem> reward, QuestRewardType rewardType, int data)
        {
            reward.Add(new QuestRewardItem(rewardType, data));
            return reward;
        }

        /// <summary>
        /// Adds only positive amounts, gold before crystal; zero or negative funds add nothing.
        /// </summary>
        public static List<QuestRewardItem> AddItem(List<QuestRewardItem> reward, Funds funds)
        {
            if (funds.Gold > 0)
            {
                AddItem(reward, QuestRewardType.Gold, funds.Gold);
            }

            if (funds.Crystal > 0)
            {
                AddItem(reward, QuestRewardType.Crystal, funds.Crystal);
            }

            return reward;
        }

        #endregion
    }
}
