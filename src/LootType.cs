/// <summary>
/// The drops a loot generator can throw, in the order of its prefab slots and of
/// MobLootGenerator.lootProbability.
/// </summary>
public enum LootType
{
    Coins,
    HealthCrystal,
    ManaCrystal,
    GoldenBag,
    Crystal,
    CoinsXN,
    SilverBag
}
