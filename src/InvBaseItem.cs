using System;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// One entry of the item database: what an item is, who may wear it, its price and its stats.
/// Items in the bag and in the shops (InvGameItem) point at it by id16.
/// </summary>
[Serializable]
public class InvBaseItem
{
    public int id16;
    /// <summary>
    /// A localization key, or the plain name when no entry exists; the same for the description.
    /// </summary>
    public string name;
    public string description;
    public SlotType slot;
    public HeroType type = HeroType.Any;
    public QualityType quality;
    public int minHeroLevel;
    public int gold;
    public int crystals;
    public int teeth;
    /// <summary>
    /// A new item's level (its craft parameters, see CraftHelper) or its stack count.
    /// </summary>
    public int defaultItemOrCount;
    /// <summary>
    /// Hidden from the shops.
    /// </summary>
    public bool inactive;
    public UIAtlas iconAtlas;
    public string iconName;
    /// <summary>
    /// The model a unit wears: a weapon, armour or wings.
    /// </summary>
    public GameObject attachment;
    public List<InvStat> stats = new List<InvStat>();

    public string Name
    {
        get { return Localized(name); }
    }

    public string Description
    {
        get { return Localized(description); }
    }

    /// <summary>
    /// The price in the shops, chests and crystal items priced from the storage (ItemHelper).
    /// </summary>
    public Funds BuyPrice
    {
        get { return ItemHelper.BuyPrice(new Funds(gold, crystals, teeth), defaultItemOrCount, id16, slot, quality); }
    }

    /// <summary>
    /// The life and mana potions and their stacks of 5 and 10.
    /// </summary>
    public static bool IsPotion(int id16)
    {
        return id16 >= (int)BaseItemType.LifePotion && id16 <= (int)BaseItemType.ManaPotionX10;
    }

    private static string Localized(string key)
    {
        return !string.IsNullOrEmpty(key) && Language.Has(key) ? Language.Get(key) : key;
    }
}
