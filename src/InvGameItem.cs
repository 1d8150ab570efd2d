using System;
using System.Collections.Generic;
using System.Text;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// One item a player holds, or one offered in a shop or as a reward: a base item (baseItemID) with
/// its own id (uid, 0 for an item not yet owned), where it is worn and its level or count. The
/// currency ids (gold, crystals, teeth, experience...) carry their amount as the count. Made in code,
/// not saved in a scene: a slot's item field stays empty until an item is put in.
/// </summary>
public class InvGameItem : IComparable<InvGameItem>
{
    public long uid;
    public int baseItemID;
    public EquippedSlotType slot;
    /// <summary>
    /// A craftable item's craft level, bonus and maximum level (CraftHelper), else its count.
    /// </summary>
    public int ItemLevelOrCount;

    private InvBaseItem mBaseItem;

    public InvGameItem(int id16, int levelOrCount)
    {
        baseItemID = id16;
        ItemLevelOrCount = levelOrCount;
    }

    /// <summary>
    /// One item of that id with its default level or count.
    /// </summary>
    public InvGameItem(int id16)
        : this(id16, 0)
    {
        if (baseItem != null)
        {
            ItemLevelOrCount = baseItem.defaultItemOrCount;
        }
    }

    public InvGameItem(InvBaseItem item)
        : this(item.id16, item.defaultItemOrCount)
    {
        mBaseItem = item;
    }

    public InvGameItem(ItemResponseData data)
        : this(data.TypeId, data.Level)
    {
        uid = data.Id;
        slot = (EquippedSlotType)data.Slot;
    }

    public static InvGameItem Create(long id16, int levelOrCount)
    {
        return new InvGameItem((int)id16, levelOrCount);
    }

    /// <summary>
    /// Null for the currency ids, which are no items of the database.
    /// </summary>
    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null && InvDatabase.Instance != null)
            {
                mBaseItem = InvDatabase.Instance.GetItem(baseItemID);
            }
            return mBaseItem;
        }
    }

    public string name
    {
        get { return baseItem.Name; }
    }

    public string description
    {
        get { return baseItem.Description; }
    }

    public bool Equiped
    {
        get { return slot != EquippedSlotType.None; }
    }

    /// <summary>
    /// Weapons and armour take gems (CraftHelper.CraftableSlots).
    /// </summary>
    public bool Craftable
    {
        get { return baseItem != null && Array.IndexOf(CraftHelper.CraftableSlots, baseItem.slot) >= 0; }
    }

    public int Count
    {
        get { return Craftable ? 1 : ItemLevelOrCount; }
    }

    public int CraftLevel
    {
        get
        {
            int craftLevel, craftBonus, craftMaxLevel;
            CraftParams(out craftLevel, out craftBonus, out craftMaxLevel);
            return craftLevel;
        }
    }

    public int CraftMaxLevel
    {
        get
        {
            int craftLevel, craftBonus, craftMaxLevel;
            CraftParams(out craftLevel, out craftBonus, out craftMaxLevel);
            return craftMaxLevel;
        }
    }

    private int CraftBonus
    {
        get
        {
            int craftLevel, craftBonus, craftMaxLevel;
            CraftParams(out craftLevel, out craftBonus, out craftMaxLevel);
            return craftBonus;
        }
    }

    private void CraftParams(out int craftLevel, out int craftBonus, out int craftMaxLevel)
    {
        craftLevel = craftBonus = craftMaxLevel = 0;
        if (Craftable)
        {
            CraftHelper.CraftParamsFromItemLevel(ItemLevelOrCount, out craftLevel, out craftBonus, out craftMaxLevel);
        }
    }

    /// <summary>
    /// One more craft level, and the gem's bonus (a percent of every stat) added.
    /// </summary>
    public void Craft(int statBonus)
    {
        int craftLevel, craftBonus, craftMaxLevel;
        CraftHelper.CraftParamsFromItemLevel(ItemLevelOrCount, out craftLevel, out craftBonus, out craftMaxLevel);
        CraftHelper.CraftParamsToItemLevel(craftLevel + 1, craftBonus + statBonus, craftMaxLevel, out ItemLevelOrCount);
    }

    public Funds GetUpgradePrice(InvGameItem gemItem)
    {
        return CraftHelper.GetFunds((BaseItemType)gemItem.baseItemID, baseItem.BuyPrice);
    }

    public Funds SellPrice
    {
        get { return ItemHelper.SellFunds(baseItem.BuyPrice, ItemLevelOrCount, baseItem.quality, Craftable); }
    }

    /// <summary>
    /// The base item's stats raised by the craft bonus, and by the gem's bonus when a gem is given
    /// (the stats the item would have once crafted with it).
    /// </summary>
    public List<InvStat> CalculateStats(InvGameItem gemItem = null)
    {
        int bonus = CraftBonus;
        CraftHelper.GemParams gemParams = gemItem != null ? CraftHelper.GetGemParams((BaseItemType)gemItem.baseItemID) : null;
        if (gemParams != null)
        {
            bonus += gemParams.StatBonus;
        }

        List<InvStat> stats = new List<InvStat>(baseItem.stats.Count);
        foreach (InvStat stat in baseItem.stats)
        {
            InvStat result = new InvStat();
            result.id = stat.id;
            result.modifier = stat.modifier;
            result.amount = stat.amount * (100 + bonus) / 100f;
            stats.Add(result);
        }
        return stats;
    }

    /// <summary>
    /// The item's stats, one a line, each followed by the gain that crafting with the gem gives.
    /// </summary>
    public string GenerateDescription(InvGameItem gemItem)
    {
        List<InvStat> stats = CalculateStats();
        List<InvStat> crafted = CalculateStats(gemItem);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < stats.Count; i++)
        {
            if (i > 0)
            {
                builder.Append('\n');
            }
            builder.Append(stats[i].id.Name()).Append(": ").Append(InvStat.StatToString(stats[i].id, stats[i].amount));
            int gain = Mathf.RoundToInt(crafted[i].amount - stats[i].amount);
            if (gain != 0)
            {
                builder.Append(" [00ff00]+").Append(InvStat.StatToString(stats[i].id, crafted[i].amount - stats[i].amount)).Append("[-]");
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Higher level items first, then by id, then by uid; in a shop the items a hero cannot wear
    /// yet come before the ones he can (Shop.Filter).
    /// </summary>
    public int CompareTo(InvGameItem other)
    {
        if (other == null)
        {
            return -1;
        }
        int result = MinHeroLevel(other).CompareTo(MinHeroLevel(this));
        if (result == 0)
        {
            result = baseItemID.CompareTo(other.baseItemID);
        }
        return result != 0 ? result : uid.CompareTo(other.uid);
    }

    private static int MinHeroLevel(InvGameItem item)
    {
        return item.baseItem != null ? item.baseItem.minHeroLevel : 0;
    }

    /// <summary>
    /// The gold, crystals and teeth that the items of those ids carry.
    /// </summary>
    public static Funds CreateFunds(IEnumerable<InvGameItem> items)
    {
        int gold = 0, crystals = 0, teeth = 0;
        foreach (InvGameItem item in items)
        {
            switch ((BaseItemType)item.baseItemID)
            {
                case BaseItemType.Gold:
                    gold += item.Count;
                    break;
                case BaseItemType.Crystals:
                    crystals += item.Count;
                    break;
                case BaseItemType.Teeth:
                    teeth += item.Count;
                    break;
            }
        }
        return new Funds(gold, crystals, teeth);
    }

    /// <summary>
    /// A gold, a crystal and a teeth item for the parts of the funds that are not zero.
    /// </summary>
    public static List<InvGameItem> CreateItems(Funds funds)
    {
        List<InvGameItem> items = new List<InvGameItem>(3);
        if (funds.Gold != 0)
        {
            items.Add(Create((long)BaseItemType.Gold, funds.Gold));
        }
        if (funds.Crystal != 0)
        {
            items.Add(Create((long)BaseItemType.Crystals, funds.Crystal));
        }
        if (funds.Teeth != 0)
        {
            items.Add(Create((long)BaseItemType.Teeth, funds.Teeth));
        }
        return items;
    }

    public void SetItemLabelColorByQualityType(UILabel label)
    {
        SetItemLabelColorByQualityType(baseItem, label);
    }

    public static void SetItemLabelColorByQualityType(InvBaseItem item, UILabel label)
    {
        switch (item.quality)
        {
            case QualityType.Crystal:
                label.color = new Color(0.3f, 0.65f, 1f);
                break;
            case QualityType.Exclusive:
                label.color = new Color(0.75f, 0.35f, 1f);
                break;
            case QualityType.Legendary:
                label.color = new Color(1f, 0.6f, 0.1f);
                break;
            case QualityType.Dungeon:
                label.color = new Color(0.35f, 0.9f, 0.35f);
                break;
            default:
                label.color = Color.white;
                break;
        }
    }
}
