/// <summary>
/// Keys of the parameters in operation requests and replies. One key means one field in every
/// message that carries it, so a request class that names a field by its number (for example
/// UserId = 225, HeroId = 193) and one that names it here agree. The game's later fields count
/// down from 64.
/// </summary>
public class ParameterCode
{
    public const byte FriendId = 225;
    public const byte Secret = 221;
    public const byte ApplicationVersion = 220;
    public const byte AddParameters = 216;
    public const byte Name = 195;
    public const byte Char = 193;
    public const byte Gold = 192;
    public const byte Crystal = 191;
    public const byte Experience = 187;
    public const byte ItemID = 185;
    public const byte ItemId = 185;
    public const byte Hero = 180;
    public const byte Heroes = 180;
    public const byte Inventory = 179;
    public const byte InventoryItem = 179;
    public const byte LevelProgress = 177;
    public const byte Item = 175;
    public const byte Ids = 175;
    /// <summary>The items a promotion package gives, sent as the reply's item list.</summary>
    public const byte PawnPromotion = 175;
    public const byte ID = 170;
    public const byte Quests = 163;
    public const byte ReviveCount = 160;
    public const byte Message = 157;
    public const byte FriendRelationType = 153;
    public const byte AccountsFriended = 142;
    public const byte MercenaryIDs = 141;
    public const byte Language = 117;
    public const byte RalratiaCsCode = 86;
    public const byte DungeonInfo = 80;
    public const byte StorageVersion = 77;
    public const byte EDungeonType = 76;
    public const byte FinishLevelCode = 71;

    public const byte Boolean = 64;
    public const byte Chest = 63;
    public const byte ChestGold = 62;
    public const byte ClientData = 61;
    public const byte CurrencyCode = 60;
    public const byte Data = 59;
    public const byte DevicePlatform = 58;
    public const byte DeviceToken = 57;
    public const byte ExtentItemID = 56;
    public const byte Force = 55;
    public const byte Hash = 54;
    public const byte IsCompleted = 53;
    public const byte IsPurchase = 52;
    public const byte IsSolo = 51;
    public const byte LevelTime = 50;
    public const byte LocalQuests = 49;
    public const byte LogBytes = 48;
    public const byte LoginInfoKind = 47;
    public const byte MobId = 46;
    public const byte Price = 45;
    public const byte RaidLevel = 44;
    public const byte RaidType = 43;
    public const byte Receipt = 42;
    public const byte RurPackage = 41;
    public const byte Seconds = 40;
    public const byte Signature = 39;
    public const byte SilverChest = 38;
    public const byte SkillNumber = 37;
    public const byte SocialConnects = 36;
    public const byte SocialShareBonus = 35;
    public const byte Status = 34;
    public const byte TowerInfo = 33;
    public const byte User = 32;
    public const byte WorldLocation = 31;
}
