// Stand-in for the game's server (stubs/GameServer): one in-memory account per user, kept while the server
// runs, and the records that the replies carry for it (the game's PX keys and response data classes).
using System.Collections.Generic;
using Epic.DataCommon.Types;

namespace GameServer
{
    public class AccountHero
    {
        public long Id;
        public HeroType Type;
        public int Exp;
        /// <summary>One byte a skill, the first skill lowest; a new hero has its first skill (AbilityHelper.DefaultSkills).</summary>
        public long Skills = 1;
        public long[] Party = new long[0];
        /// <summary>The hero's item records, as the client last sent them.</summary>
        public List<Dictionary<byte, object>> Inventory = new List<Dictionary<byte, object>>();
    }

    /// <summary>
    /// A game event that the server runs: it makes none, so the host or a test adds them. Its standings
    /// are the accounts' counts in the rating of its kind; each player in them takes the reward once.
    /// </summary>
    public class GameEvent
    {
        public long Id;
        public GameEventType Type;
        /// <summary>Its start and end, in the game's seconds (Util.Now).</summary>
        public int Created;
        public int Finished;
        public readonly List<long> Rewarded = new List<long>();
    }

    public class Account
    {
        public long Id;
        public string PartyName = "";
        public byte Language;
        /// <summary>The device of the last sign-in.</summary>
        public string DeviceId;
        public int Gold;
        public int Crystal;
        public int Teeth;
        public int Reputation;
        public int LevelProgress;
        public int HealthPotions;
        public int ManaPotions;
        /// <summary>The tower score times 1000 plus the highest floor (FinishTowerLevelHelper.ParseTowerInfo).</summary>
        public int TowerInfo;
        public long LocalQuests;
        /// <summary>A (level, next start time) pair of ints for each dungeon, or null before the first one.</summary>
        public byte[] DungeonInfo;
        public byte MagicBoxCount;
        /// <summary>The code of the last finished level, as the client sent it.</summary>
        public byte FinishLevelCode;
        public long HeroId;
        public readonly List<AccountHero> Heroes = new List<AccountHero>();
        /// <summary>The item records that no hero holds.</summary>
        public readonly List<Dictionary<byte, object>> Items = new List<Dictionary<byte, object>>();
        public readonly List<Dictionary<byte, object>> Quests = new List<Dictionary<byte, object>>();
        /// <summary>The day (counted from 1970) that the last daily bonus was claimed on, and that bonus's day.</summary>
        public int DailyBonusClaimedOn = -1;
        public byte DailyBonusDay;
        /// <summary>The other user's id to the RelationType this user gave them.</summary>
        public readonly Dictionary<long, byte> Relations = new Dictionary<long, byte>();
        /// <summary>The sign-ins joined to the account: LoginInfoKind to the login id.</summary>
        public readonly Dictionary<byte, string> Logins = new Dictionary<byte, string>();
        /// <summary>What each RatingType counts, summed from the finished levels.</summary>
        public readonly int[] Ratings = new int[10];
        public byte[] ClientData = new byte[0];
        public int ClientDataHash;
        public byte[] ClientLog;
        /// <summary>The bonus for joining a social sign-in to the account, given once.</summary>
        public bool SocialBonusReceived;

        public AccountHero Leader
        {
            get { return Heroes.Find(hero => hero.Id == HeroId); }
        }

        public Dictionary<byte, object> UserRecord()
        {
            UserResponseData user = new UserResponseData();
            user.Id = Id;
            user.PartyName = PartyName;
            user.LevelProgress = LevelProgress;
            user.Reputation = Reputation;
            user.Teeth = Teeth;
            user.Gold = Gold;
            user.Crystal = Crystal;
            user.HealthPotionCount = HealthPotions;
            user.ManaPotionCount = ManaPotions;
            user.LocalQuests = LocalQuests;
            user.TowerInfo = TowerInfo;
            user.DungeonInfo = DungeonInfo;
            user.HeroId = HeroId;
            user.MagicBoxCount = MagicBoxCount;
            return user.Serialize();
        }

        public Dictionary<byte, object> HeroRecord(AccountHero hero)
        {
            Dictionary<byte, object> record = new Dictionary<byte, object>();
            record[(byte)PX.HeroID] = hero.Id;
            record[(byte)PX.UserID] = Id;
            record[(byte)PX.PartyName] = PartyName;
            record[(byte)PX.HeroType] = (byte)hero.Type;
            record[(byte)PX.Exp] = hero.Exp;
            record[(byte)PX.HeroPartyArray] = hero.Party;
            record[(byte)PX.HeroSkills] = hero.Skills;
            record[(byte)PX.HeroInventory] = hero.Inventory;
            return record;
        }

        public List<Dictionary<byte, object>> HeroRecords()
        {
            return Heroes.ConvertAll(HeroRecord);
        }

        public static Dictionary<byte, object> ItemRecord(long id, int typeId, byte slot, int levelOrCount)
        {
            return new ItemResponseData { Id = id, TypeId = typeId, Slot = slot, Level = levelOrCount }.Serialize();
        }

        /// <summary>The record of the item with that id, common or a hero's, and the list that holds it; null when the account has none.</summary>
        public List<Dictionary<byte, object>> FindItem(long itemId, out Dictionary<byte, object> item)
        {
            List<List<Dictionary<byte, object>>> lists = Heroes.ConvertAll(hero => hero.Inventory);
            lists.Add(Items);
            foreach (List<Dictionary<byte, object>> list in lists)
            {
                item = list.Find(record => (long)record[(byte)PX.ItemId] == itemId);
                if (item != null)
                {
                    return list;
                }
            }
            item = null;
            return null;
        }

        /// <summary>The sign-ins as the client keeps them: kind to its SocialResponseData record.</summary>
        public Dictionary<byte, object> SocialRecords()
        {
            Dictionary<byte, object> records = new Dictionary<byte, object>();
            foreach (KeyValuePair<byte, string> login in Logins)
            {
                Dictionary<byte, object> record = new Dictionary<byte, object>();
                record[(byte)PX.SocialID] = login.Value;
                record[(byte)PX.SocialBonusReceived] = SocialBonusReceived;
                records[login.Key] = record;
            }
            return records;
        }
    }
}
