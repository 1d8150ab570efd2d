namespace Common.Models.StorageModels
{
    /// <summary>
    /// The first byte of a grid's storage keys, or the whole key of a single item. The dungeon
    /// constants keep the numbers of their Epic.DataCommon.Types.StorageKey (401, 402), since both
    /// stores hold the same item.
    /// </summary>
    public enum StorageKeyType : short
    {
        HeroProgress = 1,
        GlobalMob = 2,
        GlobalHero = 3,
        RaidMob = 4,
        WeaponItem = 5,
        ArmorItem = 6,
        RingItem = 7,
        Chest = 8,
        ResourcesShop = 9,
        DungeonDesertConst = 401,
        DungeonSwampConst = 402
    }
}
