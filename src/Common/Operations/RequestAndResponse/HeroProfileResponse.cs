/*
 * Response bundling one user's hero data: ids, progress, inventory, a relation type, an online
 * flag and play statistics. The sixteen-argument constructor copies each argument into the
 * property of the same name. Every property has a private setter, so only code inside this class
 * can change them. All sixteen are marked required.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroProfileResponse : BaseResponse
    {
        public HeroProfileResponse() {}

        /// <summary>
        /// Arguments map one to one onto same-named properties. Many share the type int, so
        /// swapping two of them, such as bossesKill and mobsKill, still compiles and silently
        /// stores each count in the other field.
        /// </summary>
        public HeroProfileResponse(long userId, long heroId, int experience, byte heroType, string partyName, long skills,
                                   List<Dictionary<byte, object>> inventory, byte relationType, bool online, int levelProgress, int maxHeroLevel,
                                   int reputation, int bossesKill, int mobsKill, int rank, int friendsCount)
        {
            UserId = userId;
            HeroId = heroId;
            Experience = experience;
            HeroType = heroType;
            PartyName = partyName;
            Skills = skills;
            Inventory = inventory;
            RelationType = relationType;
            Online = online;
            LevelProgress = levelProgress;
            MaxHeroLevel = maxHeroLevel;
            Reputation = reputation;
            BossesKill = bossesKill;
            MobsKill = mobsKill;
            Rank = rank;
            FriendsCount = friendsCount;
        }

        public HeroProfileResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}



        [DataMember(Code = (byte)225, IsOptional = false)]
        public long UserId { get; private set; }

        [DataMember(Code = (byte)193, IsOptional = false)]
        public long HeroId { get; private set; }

        [DataMember(Code = (byte)187, IsOptional = false)]
        public int Experience { get; private set; }

        [DataMember(Code = (byte)188, IsOptional = false)]
        public byte HeroType { get; private set; }

        [DataMember(Code = (byte)195, IsOptional = false)]
        public string PartyName { get; private set; }

        /// <summary>
        /// Skills is held as a single long rather than a list.
        /// </summary>
        [DataMember(Code = (byte)159, IsOptional = false)]
        public long Skills { get; private set; }

        /// <summary>
        /// Inventory uses code 179, the same code HeroResponse and UnlockHeroResponse use for their
        /// inventory lists.
        /// </summary>
        [DataMember(Code = (byte)179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }

        [DataMember(Code = (byte)153, IsOptional = false)]
        public byte RelationType { get; private set; }

        /// <summary>
        /// Is user online
        /// </summary>
        [DataMember(Code = (byte)143, IsOptional = false)]
        public bool Online { get; private set; }

        [DataMember(Code = (byte)177, IsOptional = false)]
        public int LevelProgress { get; private set; }

        /// <summary>
        /// Code 182 tags an int here, while GetRecommendedCastleRequest uses it for a nullable byte
        /// hero level.
        /// </summary>
        [DataMember(Code = (byte)182, IsOptional = false)]
        public int MaxHeroLevel { get; private set; }

        [DataMember(Code = (byte)133, IsOptional = false)]
        public int Reputation { get; private set; }
        
        [DataMember(Code = (byte)139, IsOptional = false)]
        public int BossesKill { get; private set; }

        [DataMember(Code = (byte)158, IsOptional = false)]
        public int MobsKill { get; private set; }

        /// <summary>
        /// hero rank
        /// </summary>
        [DataMember(Code = (byte)137, IsOptional = false)]
        public int Rank { get; private set; }

        [DataMember(Code = (byte)138, IsOptional = false)]
        public int FriendsCount { get; private set; }

    }
}
