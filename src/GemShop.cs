/*
 * Gem chest shop that reverses the sorted item order before showing the GemChest tab first.
 * Skipping ends a running chest animation.
 */
using UnityEngine;
using System;
using Epic.DataCommon.Types;
using Epic.DataCommon;
using Random = UnityEngine.Random;

public class GemShop : Shop
{
    protected override void Awake()
    {
        base.Awake();

        items.Reverse();

        Filter(SlotType.GemChest);
    }

    private void OnSkipClick()
    {
        SkipChestAnimation();
    }
}
