/// <summary>
/// Keys of reply fields and of base item records. A key shared with <see cref="ParameterCode"/>
/// has its number; the funds changes are the keys that ChangePropertiesDTO reads.
/// </summary>
public enum CustomParameterCode : byte
{
    HeroType = 188,
    Level = 182,
    Quests = 163,
    Items = 175,
    ItemList = 175,
    Gold = 100,
    Crystal = 99,
    Reputation = 98,
    Teeth = 82,
    StorageVersion = 77,
    SocialConnections = 36,
    SocialShareBonus = 35,
    User = 32,
    Slot = 13,
    BaseItemGold = 10,
    BaseItemId16 = 9,
    BaseItemTeeth = 8,
    CastleCount = 7,
    CastleLevel = 6,
    Crystals = 5,
    FriendCount = 4,
    LevelOrCount = 3,
    Quality = 2
}
