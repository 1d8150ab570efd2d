/*
 * Changes mob loot amounts for destructible objects. Gold scales with the dungeon mob level, or
 * else the current level number, instead of the unit's level, and uses a random factor. Crystals
 * drop baseCrystal.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class DestructableLootGenerator : MobLootGenerator
{
    public int divider = 8;
    public int xNMultiplier = 3;

    protected override void ThrowGold(int index = 0)
    {
        // A factor from 0.5 up to about 1.5, depending on RandomRange's upper bound.
        float random = Util.RandomRange(5, 15)/10f;

        float mobLevel = AccountState.isDungeon ? LevelDungeonGameManager.MobLevel : BaseGameManager.current.details.levelNumber;
        CoinsController coinsController = ThrowItem(lootPrefab[index], transform.position).GetComponent<CoinsController>();
        // mobLevel is a float, so the division is not truncated. With baseGold 10, level 12,
        // divider 8 and factor 1.0, the amount is 10 * (1.5 + 1) = 25.
        coinsController.amount = Mathf.RoundToInt(baseGold * (mobLevel / divider + 1) * random);
    }

    protected override void ThrowCrystal(int index = 4)
    {
        DiamondController diamondController = ThrowItem(lootPrefab[index], transform.position).GetComponent<DiamondController>();
        diamondController.crystalCount = baseCrystal;
    }

    protected override void ThrowGoldXN(int index = 0)
    {
        float mobLevel = AccountState.isDungeon ? LevelDungeonGameManager.MobLevel : BaseGameManager.current.details.levelNumber;
        float random = Util.RandomRange(5,15) / 10f;
        CoinsController coinsController = ThrowItem(lootPrefab[index], transform.position).GetComponent<CoinsController>();
        // Uses the same formula times xNMultiplier, so the example above gives 75 with the default
        // of 3.
        coinsController.amount = Mathf.RoundToInt(baseGold * (mobLevel / divider + 1) * random * xNMultiplier);
    }

}
