/*
 * Drops bagsCount golden bags at the boss, shifted five units along world forward for dragon
 * raids. bagsCount and type are set from code.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class NetworkBossLootGenerator : LootGenerator {

    [HideInInspector]
    public int bagsCount;

    [HideInInspector]
    public RaidType type;

    public override void GenerateLoot()
    {
        Vector3 offset = type == RaidType.Dragon ? Vector3.forward*5 : Vector3.zero;
        for (int i=0; i<bagsCount; i++)
        {
            ThrowItem(lootPrefab[(int)LootType.GoldenBag], transform.position + offset);
        }
    }
}
