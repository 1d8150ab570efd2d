/*
 * Drops boss loot: one coin pile scaled by the unit's level, then up to the level's boss bag count
 * of golden bags, each only while the game manager allows another bag. Nothing drops during the
 * tutorial.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class BossLootGenerator : LootGenerator
{
    public override void GenerateLoot()
    {
        if (AccountState.isTutorial) return;

        CoinsController coinsController = ThrowItem(lootPrefab[(int)LootType.Coins], transform.position).GetComponent<CoinsController>();
        // Gold rises 3.3% per level, truncated: baseGold 100 at level 10 gives (int)(100 * 1.33) =
        // 133.
        coinsController.amount = (int)(baseGold * (1 + GetComponent<BaseUnit>().level * 0.033f));

        int bagsCount = (int)FinishLevelHelper.GetBossBagCount((LevelProgressType)BaseGameManager.current.details.levelNumber);
        for (int i = 0; i < bagsCount; ++i)
        {
            if (BaseGameManager.current.AvailableBags(true))
            {
                BaseGameManager.current.generatedBags++;
                ThrowItem(lootPrefab[(int)LootType.GoldenBag], transform.position);
            }
        }
    }
}
