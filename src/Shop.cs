/*
 * Base shop list. Awake wraps every database item, sorts them with DragonScrollId and
 * NazgulScrollId first, and stores itself in Shop.activeShop. Filter then fills slots for one
 * SlotType tab, the hero type and the hero level. Buying a gear or gem chest stores the result and
 * runs the ChestAnimation coroutine, which ends in FinishChestAnimation and the bought alert.
 * Other purchases show the alert at once. SkipChestAnimation can cut the coroutine short and
 * relies on newBoughtItems being cleared after each finish.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

using Random = UnityEngine.Random;

public class Shop : SlotContainer
{
    /// <summary>
    /// These are the ids of the two scrolls that ShopSort puts first and that Filter shows whatever
    /// the hero level.
    /// </summary>
    public const int DragonScrollId = 33;
    public const int NazgulScrollId = 34;

    /// <summary>
    /// A non-empty restricted list hides the listed ids, and a non-empty permitted list shows only
    /// the listed ids. Null or empty lists have no effect.
    /// </summary>
    public List<int> restrictedItems;
    public List<int> permittedItems;

    public Transform chestPosition;                         // chest position
	public UISprite fadePlane;
    public GameObject chestRegularPrefab;
    public GameObject chestCrystalPrefab;
    public GameObject chestLegendaryPrefab;
    public GameObject gearChestsTab;

    /// <summary>
    /// Holds level-locked items until the first unlocked item appears, and becomes null once
    /// flushed.
    /// </summary>
    protected List<InvGameItem> nextItems;
    protected SlotType currentSlot;

    public bool showElementLabel = false;

    // animation
    protected BaseItemType boughtChestType;                               // chest that was bought while animation was running
    protected List<InvGameItem> newBoughtItems;                           // items that were bought by chest while animation was running

    BaseItemType itemType;
    static public Shop activeShop = null;

    public override void Filter(Enum type)
    {
        nextItems = new List<InvGameItem>(25);

        dPanel.ResetPosition();
        ClearSlots();
        currentSlot = (SlotType)type;
        // The gear chest tab has its own content, so selecting it shows the tab and returns after
        // ClearSlots without filling any slot.
        if (gearChestsTab != null)
        {
            if (currentSlot == SlotType.GearChest)
            {
                gearChestsTab.SetActive(true);
                return;
            }
            else
            {
                gearChestsTab.SetActive(false);
            }
        }

        int counter = 0;
        for (int i = 0; i < items.Count; i++)
        {
            InvGameItem item = items[i];
            // Items of Exclusive, Legendary or Dungeon quality never appear in this list.
            if (item.baseItem.slot == (SlotType)type && !item.baseItem.inactive && 
                item.baseItem.quality != QualityType.Exclusive && item.baseItem.quality != QualityType.Legendary &&
                item.baseItem.quality != QualityType.Dungeon)
            {
                if (item.baseItem.type == AccountState.CurrentHero.Type || item.baseItem.type == HeroType.Any)
                {
                    if (restrictedItems != null && restrictedItems.Count > 0 && restrictedItems.Contains(item.baseItemID))
                        continue;
                    if (permittedItems != null && permittedItems.Count > 0 && !permittedItems.Contains(item.baseItemID))
                        continue;

                    ShopSlot slot;

                    bool isDragonScroll = ((item.baseItemID == DragonScrollId) || (item.baseItemID == NazgulScrollId));
                    // Locked items are collected rather than shown. The two scroll ids never count
                    // as locked, and on the All tab locked items are dropped.
                    if (item.baseItem.minHeroLevel > (int)AccountState.CurrentHeroLevel && !isDragonScroll )
                    {
                        if ((SlotType)type != SlotType.All && nextItems != null)
                        {
                            nextItems.Add(item);
                        }
                    }
                    else
                    {
                        // The first unlocked non-scroll item first shows at most the last two
                        // locked items before it: locked A, B, C followed by unlocked D gives
                        // slots B, C, D. Setting nextItems to null then stops later locked items
                        // from being collected. Locked items therefore only show when they come
                        // before the first unlocked non-scroll item.
                        if (nextItems != null && !isDragonScroll)
                        {
                            if (nextItems.Count > 2)
                                nextItems.RemoveRange(0, nextItems.Count - 2);

                            for (int j = 0; j < nextItems.Count; j++)
                            {
                                slot = (ShopSlot)GetSlot(counter);
                                slot.shop = this;
                                counter++;
                                slot.SlotItem = nextItems[j];
                            }

                            nextItems = null;
                        }
                        slot = (ShopSlot)GetSlot(counter);
                        slot.shop = this;
                        counter++;

                        slot.SlotItem = item;
                    }
                }
            }
        }

        // This is reached when no unlocked item followed the locked ones, and their last two go at
        // the end.
        if (nextItems != null)
        {
            if (nextItems.Count > 2)
                nextItems.RemoveRange(0, nextItems.Count - 2);

            for (int j = 0; j < nextItems.Count; j++)
            {
                ShopSlot slot = (ShopSlot)GetSlot(counter);
                slot.shop = this;
                counter++;
                slot.SlotItem = nextItems[j];
                Log.w("Adding item " + nextItems[j].ItemLevelOrCount);
            }

            nextItems = null;
        }

        backpack.Reposition();
        dPanel.ResetPosition();

        // Lets the home tutorial react to the tab that was just filled.
        if (HomeTutorialScript.IsActive)
        {
            HomeTutorialScript.Instance.OnShopTabOpen((SlotType)type);
        }
    }

    /// <summary>
    /// Rebuilds the slots for the last filtered tab, as ShopScreen does when the screen is
    /// restored.
    /// </summary>
    public void ReloadCurrent()
    {
        Filter(currentSlot);
    }

    public void UpdateSlots()
    {
        foreach (var slot in slots)
        {
            ((ShopSlot)slot).UpdateItem();
        }
    }

    virtual protected void Awake()
    {
        items = new List<InvGameItem>(50);
        slots = new List<UIItemSlot>(50);
        for (int i = 0; i < InvDatabase.Instance.items.Count; i++)
        {
            InvBaseItem item = InvDatabase.Instance.items[i];
            InvGameItem igi = new InvGameItem(item);

            items.Add(igi);
        }
        items.Sort(ShopSort);

        // The most recent Awake sets this field, and OnDestroy sets it back to null.
        activeShop = this;
    }

    void OnDestroy()
    {
        activeShop = null;
    }

    /// <summary>
    /// Nulls sort last. DragonScrollId sorts before everything else, NazgulScrollId comes next, and
    /// the rest fall back to InvGameItem.CompareTo.
    /// </summary>
    protected int ShopSort(InvGameItem left, InvGameItem right)
    {
        if (left == null || right == null)
        {
            return (left == null) ? 1 : -1;
        }

        if (left.baseItemID == (ushort)Shop.DragonScrollId) { return (right.baseItemID == Shop.DragonScrollId) ? 0 : -1; }
        else if (right.baseItemID == (ushort)Shop.DragonScrollId) { return 1; }

        if (left.baseItemID == (ushort)Shop.NazgulScrollId) { return (right.baseItemID == Shop.NazgulScrollId) ? 0 : -1; }
        else if (right.baseItemID == (ushort)Shop.NazgulScrollId) { return 1; }

        return left.CompareTo(right);
    }

    /// <summary>
    /// A null items list does nothing. Chest purchases keep the type and items in fields because
    /// the animation coroutine reads them later.
    /// </summary>
    virtual public void OnBuyItem(InvGameItem slotItem, List<InvGameItem> items)
    {
        if (items != null)
        {
            itemType = (BaseItemType)(short)slotItem.baseItemID;

            if (slotItem.baseItem.slot == SlotType.GearChest || slotItem.baseItem.slot == SlotType.GemChest)
            {
                boughtChestType = (BaseItemType)(short)slotItem.baseItemID;
                newBoughtItems = items;
                // The coroutine is started by name so that SkipChestAnimation can stop it with
                // StopCoroutine("ChestAnimation"), which only stops coroutines started by name.
                StartCoroutine("ChestAnimation");
            }
            else
            {
                ShowBoughtAlert(items, itemType);
            }
        }
    }

    virtual protected void ShowBoughtAlert(List<InvGameItem> newGameItems, BaseItemType type)
    {
        Inventory.ShowItemBoughtAlert(newGameItems, type);
    }

    void PlaySound(string soundName)
    {
        SoundEffects fx = GetComponent<SoundEffects>();
        if (fx != null)
            fx.PlaySFX(soundName); 
    }

    /// <summary>
    /// Picks the chest model from the bought type, fades in, spawns the chest, plays its "break"
    /// animation and two firework sounds, then fades out. This takes 4.2 seconds plus the break
    /// animation length, e.g. 5.2 s for a 1 s animation. Unknown chest types log an error and end
    /// before FinishChestAnimation, so no alert is shown and newBoughtItems stays set.
    /// </summary>
    virtual protected IEnumerator ChestAnimation()
    {
        GameObject chestPrefab = null;

        if (IsChestRegular(boughtChestType))
        {
            chestPrefab = chestRegularPrefab;
        }
        else if (IsChestCrystal(boughtChestType))
        {
            chestPrefab = chestCrystalPrefab;
        }
        else if (IsChestLegendary(boughtChestType))
        {
            chestPrefab = chestLegendaryPrefab;
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Unexpected BaseItemType for chest animation: {0}.", boughtChestType.ToString());
            yield break;
        }

		fadePlane.gameObject.SetActive(true);
        TweenAlpha.Begin(fadePlane.gameObject, 0.5f, 1);
        yield return new WaitForSeconds(0.5f);

        GameObject chestObject = Inventory.CreateDoll(chestPrefab, Vector3.zero - new Vector3(0.00f, 0.35f, 0.00f), chestPosition, false);
        yield return new WaitForSeconds(0.5f);

        BaseUnitAnimationRunner aniRunner = chestObject.GetComponentInChildren<BaseUnitAnimationRunner>();
        string aniName = "break";
        aniRunner.Play(aniName);
        yield return new WaitForSeconds(aniRunner.AnimationDuration(aniName) + 0.5f);

        PlaySound("FireworkSFX");
        yield return new WaitForSeconds(0.8f);
        PlaySound("FireworkSFX");

        yield return new WaitForSeconds(1.7f);

        Destroy(chestObject);
        TweenAlpha.Begin(fadePlane.gameObject, 0.2f, 0);
        yield return new WaitForSeconds(0.2f);

        FinishChestAnimation();
    }

    virtual protected void FinishChestAnimation()
    {
        AnimationHelper.ClearChildren(chestPosition);
        fadePlane.gameObject.SetActive(false);

        // The alert uses itemType, which OnBuyItem sets. Clearing newBoughtItems marks the
        // animation as finished for SkipChestAnimation.
        ShowBoughtAlert(newBoughtItems, itemType);
        newBoughtItems = null;
    }

    virtual protected void SkipChestAnimation()
    {
        // show finisching animation only if the real chest animation were played
        if (newBoughtItems == null)
            return;

        // Stops the coroutine part way through and jumps to the finish, which clears the chest and
        // fade and shows the alert at once.
        StopCoroutine("ChestAnimation");
        FinishChestAnimation();
    }

    /// <summary>
    /// The regular, crystal and legendary checks choose which chest prefab ChestAnimation uses, and
    /// a type matched by none of them gets no animation.
    /// </summary>
    protected bool IsChestRegular(BaseItemType chestType)
    {
        return (chestType == BaseItemType.GemChestRegular      ||
                chestType == BaseItemType.GemChestRegularArcher    ||
                chestType == BaseItemType.GemChestRegularAxeMan    ||
                chestType == BaseItemType.GemChestRegularSwordsMan ||
                chestType == BaseItemType.GearChestRegular);
    }
    protected bool IsChestCrystal(BaseItemType chestType)
    {
        return (chestType == BaseItemType.GemChestCrystal ||
                chestType == BaseItemType.GemChestCrystalArcher ||
                chestType == BaseItemType.GemChestCrystalAxeMan ||
                chestType == BaseItemType.GemChestCrystalSwordsMan ||
                chestType == BaseItemType.GearChestCrystal);
    }
    protected bool IsChestLegendary(BaseItemType chestType)
    {
        return (chestType == BaseItemType.GearChestLegendary);
    }
}
