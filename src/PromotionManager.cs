/*
 * Keeps the player's promotion offers in static state shared by every caller: one-time offers
 * filtered by platform, hero and purchase history, daily offers drawn at random per pack category,
 * and free gifts built from quests. GeneratePromotions runs the cycle in order: expire and replace
 * old entries, add one-time offers, fill missing daily categories, rebuild gifts, then persist.
 * The offer pool is written to local settings as comma-separated text after most changes and
 * restored by LoadPromotion. UI code reads packs through GetAllPacks, GetGiftPack and
 * GetMinTimePack and reports views and purchases through ChangeActivePromotionStatus and
 * BuyPromotion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class PromotionManager
{
    /// <summary>
    /// Pack categories for daily offers; None marks an old offer that fits no category, and a draw
    /// for None finds no candidates.
    /// </summary>
    private enum DailyPackType
    {
        None = 0,
        Gold,
        Crystal,
        Potion,
        Must
    }

    /// <summary>
    /// One-time promotion types already bought; such types are skipped when generating and dropped
    /// when loading. SavePromotion does not write this set.
    /// </summary>
    public static HashSet<ResourcesShopItemType> oneTimePromoBought = new HashSet<ResourcesShopItemType>();
    /// <summary>
    /// Types excluded from random daily draws and dropped when loading; GetRandomDailyPromotion
    /// also puts the previous type here for its first draw.
    /// </summary>
    public static HashSet<ResourcesShopItemType> dailyPromoOff = new HashSet<ResourcesShopItemType>();
    /// <summary>
    /// Every generated offer, active or waiting, one-time and daily; this list is what
    /// SavePromotion persists.
    /// </summary>
    private static List<PromotionState> generatedPromotionPool = new List<PromotionState>();
    private static List<FreeGiftData> giftPromotions = new List<FreeGiftData>();
    /// <summary>
    /// Store products used only for price lookup; replaced as a whole by SetPromotions.
    /// </summary>
    private static List<IAPProduct> promotionProducts = new List<IAPProduct>(); 

    public static void SetPromotions(List<IAPProduct> prods)
    {
        // A null list is ignored, so the previous products stay in use.
        if(prods == null)
        {
            return;
        }
        promotionProducts = prods;
    }

    public static IAPProduct GetProduct(ResourcesShopItemType type)
    {
        // Matches a product whose id is a fixed prefix plus the lower-cased enum name; the first
        // match wins, and null means the store has no product for the type.
        foreach (IAPProduct prod in promotionProducts)
        {
            if (prod.productId == "com.ralratia.elements." + type.ToString().ToLower())
            {
                return prod;
            }
        }

        return null;
    }

    public static string GetPromotionFullPrice(ResourcesShopItemType type, string defaultPrice = "0.99 $")
    {
        // Falls back to the default text when the store has no product for the type.
        string res = defaultPrice;
        IAPProduct prod = GetProduct(type);
        if (prod != null)
        {
            res = prod.price;
        }
        return res;
    }
    
    public static float GetPromotionPrice(PromotionData data)
    {
        // The price text is parsed into a number by StringHelper; without a store product this
        // parses the default price text.
        return StringHelper.GetFloatFromCustomString(GetPromotionFullPrice(data.Type));
    }

    private static void GenerateOneTimePromotion()
    {
        // The new state's window starts now and lasts the configured duration; AddNewPromotion
        // skips types already in the pool, so running this again adds no duplicates.
        foreach (PromotionData promoData in ResourcesHelper.GetAllPromotions())
        {
            if (promoData.PromotionType != PromotionType.OneTime)
            {
                continue;
            }
            if (!AcceptPlatform(promoData.DevicePlatform))
            {
                continue;
            }
            var state = new PromotionState(promoData.Type, promoData.Duration);

            if (OneTimePromoWasBought(state))
            {
                continue;
            }
            if (NotAcceptHero(state))
            {
                continue;
            }

            AddNewPromotion(state);
        }
    }

    private static bool OneTimePromoWasBought(PromotionState state)
    {
        return oneTimePromoBought.Contains(state.Type);
    }

    private static bool IsPromotionUnavailable(ResourcesShopItemType type)
    {
        return oneTimePromoBought.Contains(type)
                || dailyPromoOff.Contains(type);
    }

    private static bool NotAcceptHero(PromotionState state)
    {
        // With no current hero the offer is treated as acceptable.
        if(AccountState.CurrentHero == null)
        {
            return false;
        }
        HeroType heroType = ResourcesHelper.GetPromotion(state.Type).HeroType;
        int minLevel = ResourcesHelper.GetPromotion(state.Type).MinLevel;
        int maxLevel = ResourcesHelper.GetPromotion(state.Type).MaxLevel;
        HeroType currentHero = AccountState.CurrentHero.Type;
        int currentHeroLevel = AccountState.CurrentHeroLevel;

        // Both level bounds are inclusive: with MinLevel 5 and MaxLevel 10, a level 10 hero sees
        // the offer and a level 11 hero does not; HeroType.Any matches every hero.
        bool canShow = (heroType == HeroType.Any || heroType == currentHero) &&
                        minLevel <= currentHeroLevel &&
                        currentHeroLevel <= maxLevel;
        return !canShow;
    }

    private static void GenerateDailyPromotions()
    {
        // Each flag starts true and is cleared when the pool already holds a daily offer of that
        // category; categories still flagged get one random offer each, in the order must, gold,
        // crystal, potion.
        bool existGoldPromo = true;
        bool existCrystalPromo = true;
        bool existPotionPromo = true;
        bool existMusthPromo = true;
        foreach (var state in generatedPromotionPool)
        {
            if (!state.IsDailyPromotion)
            {
                continue;
            }
            if(state.Type.IsMustPromotion())
            {
                existMusthPromo = false;
            }
            if(state.Type.IsGoldPromoPack())
            {
                existGoldPromo = false;
            }
            if (state.Type.IsCrystalPromoPack())
            {
                existCrystalPromo = false;
            }
            if (state.Type.IsPotionPromoPack())
            {
                existPotionPromo = false;
            }
        }

        if(existMusthPromo)
        {
            AddNewDailyPromotion(DailyPackType.Must);
        }
        if(existGoldPromo)
        {
            AddNewDailyPromotion(DailyPackType.Gold);
        }
        if (existCrystalPromo)
        {
            AddNewDailyPromotion(DailyPackType.Crystal);
        }
        if (existPotionPromo)
        {
            AddNewDailyPromotion(DailyPackType.Potion);
        }
    }

    private static PromotionState GetRandomDailyPromotion(PromotionState oldPromotionState)
    {
        // The old offer's category is the first check it passes in the order gold, crystal,
        // potion, must.
        DailyPackType existedPackType = DailyPackType.None;
        if (oldPromotionState.Type.IsGoldPromoPack())
        {
            existedPackType = DailyPackType.Gold;
        }
        else if (oldPromotionState.Type.IsCrystalPromoPack())
        {
            existedPackType = DailyPackType.Crystal;
        }
        else if(oldPromotionState.Type.IsPotionPromoPack())
        {
            existedPackType = DailyPackType.Potion;
        }
        else if(oldPromotionState.Type.IsMustPromotion())
        {
            existedPackType = DailyPackType.Must;
        }

        PromotionState newPromotion;
        // A non-must old type is added to the off set so the first draw cannot return it; Add
        // returns false when the type was already off, and then it is left there afterwards.
        bool excludedOld = !oldPromotionState.Type.IsMustPromotion() && dailyPromoOff.Add(oldPromotionState.Type);
        do
        {
            newPromotion = GetRandomDailyPromotion(existedPackType);
            // The temporary exclusion is lifted after the first draw, so later draws reject the
            // old type only through the loop condition.
            if (excludedOld)
            {
                dailyPromoOff.Remove(oldPromotionState.Type);
                excludedOld = false;
            }
            if (newPromotion == null)
            {
                return null;
            }
            // A must offer is accepted even when it has the same type as the old one.
            if(newPromotion.Type.IsMustPromotion())
            {
                break;
            }
        }
        while (oldPromotionState.Type == newPromotion.Type);

        return newPromotion;
    }

    private static PromotionState GetRandomDailyPromotion(DailyPackType packType)
    {
        // Candidates exclude one-time offers, switched-off types and other platforms; each
        // candidate gets a fresh state whose window starts now.
        var allPromo = new List<PromotionState>();
        foreach (PromotionData promoData in ResourcesHelper.GetAllPromotions())
        {
            if (promoData.PromotionType == PromotionType.OneTime
                    || dailyPromoOff.Contains(promoData.Type)
                    || !AcceptPlatform(promoData.DevicePlatform))
            {
                continue;
            }

            allPromo.Add(new PromotionState(promoData.Type, promoData.Duration));
        }

        var filterByPackTypePromo = new List<PromotionState>();
        
        foreach (var promo in allPromo)
        {
            // Only daily offers of the requested category remain.
            if (!promo.IsDailyPromotion)
            {
                continue;
            }
            if (packType == DailyPackType.Must
                && promo.Type.IsMustPromotion())
            {
                filterByPackTypePromo.Add(promo);
            }
            else if (packType == DailyPackType.Gold
                && promo.Type.IsGoldPromoPack())
            {
                filterByPackTypePromo.Add(promo);
            }
            else if (packType == DailyPackType.Crystal
                && promo.Type.IsCrystalPromoPack())
            {
                filterByPackTypePromo.Add(promo);
            }
            else if (packType == DailyPackType.Potion
                && promo.Type.IsPotionPromoPack())
            {
                filterByPackTypePromo.Add(promo);
            }
        }

        // Random.Range with int bounds excludes the upper bound, so every index from 0 to Count -
        // 1 can be picked; an empty category gives null.
        return filterByPackTypePromo.Count > 0
            ? filterByPackTypePromo[UnityEngine.Random.Range(0, filterByPackTypePromo.Count)]
            : null;
    }

    private static void GenerateGiftPromotions()
    {
        // Gifts are rebuilt from scratch on each call and are not written by SavePromotion.
        giftPromotions.Clear();
        foreach (OfflineQuestModel quest in AccountState.FindQuestsOfType<OfflineQuestModel>(QuestType.OffLineBonus))
        {
            // Offline bonus quests yield a gift only once completed; free-gift quests below always
            // do, and pass title and message where offline quests pass notification type and text
            // id.
            if (!quest.IsCompleted)
            {
                continue;
            }
            giftPromotions.Add(new FreeGiftData(quest.GetRewardItems(), quest.Id, quest.NotificationType, quest.TextId));
        }

        foreach (GiftQuestModel quest in AccountState.FindQuestsOfType<GiftQuestModel>(QuestType.FreeGift))
        {
            giftPromotions.Add(new FreeGiftData(quest.GetRewardItems(), quest.Id, quest.Title, quest.Message));
        }
    }

    public static void GeneratePromotions()
    {
        // Expired entries are handled first, so a daily replacement made here is already in the
        // pool when GenerateDailyPromotions checks categories, and no second offer of that
        // category is added.
        UpdatePromotions();
        GenerateOneTimePromotion();
        GenerateDailyPromotions();
        GenerateGiftPromotions();
        SavePromotion();
    }

    public static IEnumerable<UIPack> GetAllPacks()
    {
        // Gifts come first, then active offers in the order given by SortedPromotions; packs are
        // produced lazily as the caller enumerates.
        foreach (FreeGiftData data in giftPromotions)
        {
            UIPack pack = CreatePack(data);
            if (pack != null)
            {
                yield return pack;
            }
        }

        foreach (PromotionState state in SortedPromotions())
        {
            UIPack pack = CreatePack(state);
            if (pack != null)
            {
                yield return pack;
            }
        }
    }

    public static UIPack GetGiftPack()
    {
        if(giftPromotions.Count > 0)
        {
            // Always the first gift in list order.
            FreeGiftData data = giftPromotions[0];
            return CreatePack(data);
        }
        return null;
    }

    public static UIPack GetMinTimePack()
    {
        // Null when no offer is active, since CreatePack returns null for a null state.
        PromotionState state = ActivePromoWithMinEndTime();
        return CreatePack(state);
    }

    public static UIPack GetPackFromState(PromotionState state)
    {
        return CreatePack(state);
    }

    public static void ChangeActivePromotionStatus(long id, PromotionStatus newStatus)
    {
        PromotionState state = null;
        foreach (PromotionState promo in ActivePromotions())
        {
            // Only the low byte is compared, matching the byte-sized ids CreatePack gives
            // promotion packs; the first active match wins and no match does nothing.
            if ((byte) promo.Type != (byte) id)
            {
                continue;
            }
            state = promo;
            break;
        }
        if(state != null)
        {
            ChangeActivePromotionStatus(state, newStatus);
        }
    }

    private static void ChangeActivePromotionStatus(PromotionState state, PromotionStatus newStatus)
    {
        // Every status change is persisted at once.
        state.ChangeState(newStatus);
        SavePromotion();
    }

    public static void BuyPromotion(ResourcesShopItemType type)
    {
        // Handles only the first pool entry of the type; each Remove inside the index loop is
        // followed by break, so iteration never continues on the shifted list.
        for (int i = 0; i < generatedPromotionPool.Count; i++ )
        {
            var state = generatedPromotionPool[i];
            if(state.Type != type)
            {
                continue;
            }
            if (state.IsOneTimePromotion)
            {
                // The purchase is remembered so the offer is not generated again.
                oneTimePromoBought.Add(state.Type);
                generatedPromotionPool.Remove(state);
                break;
            }
            else if (state.IsDailyPromotion)
            {
                // A daily purchase draws a replacement in the same category before the bought
                // entry is removed.
                AddNewDailyPromotion(state);
                generatedPromotionPool.Remove(state);
                break;
            }
        }
        // Saves even when no entry matched.
        SavePromotion();
    }

    public static void GetGift(long id)
    {
        // Removes the first gift with the quest id; the break ends the foreach right after Remove,
        // which a List enumerator would not let continue.
        foreach (var data in giftPromotions)
        {
            if (id != data.freeGiftQuestId)
            {
                continue;
            }
            giftPromotions.Remove(data);
            break;
        }
    }

    public static FreeGiftData GetGiftData(long id)
    {
        foreach (var data in giftPromotions)
        {
            if (id != data.freeGiftQuestId)
            {
                continue;
            }
            return data;
        }
        return null;
    }

    public static bool IsFreeGiftAvailable()
    {
        return giftPromotions.Count > 0;
    }

    public static bool IsPromotionAvailable()
    {
        // True when any pool entry is inside its time window.
        return ActivePromotions().Any();
    }

    public static void UpdatePromotions()
    {
        // Expired entries are collected and removed after the loop so the index walk skips none;
        // replacements appended by AddNewDailyPromotion raise Count and are visited too.
        List<PromotionState> needRemovePromo = new List<PromotionState>();
        for (int i = 0; i < generatedPromotionPool.Count; i++)
        {
            PromotionState state = generatedPromotionPool[i];
            // An entry has expired once the current time passes its end time.
            if (Util.Now > state.EndPromotionTime)
            {
                if (state.IsOneTimePromotion)
                {
                    // An expired one-time offer is dropped if the hero no longer qualifies,
                    // otherwise rescheduled; one that cannot regenerate stays in the pool, no
                    // longer active.
                    if(NotAcceptHero(state))
                    {
                        needRemovePromo.Add(state);
                    }
                    else
                    {
                        RegeneratePromotion(state);
                    }
                }
                else if (state.IsDailyPromotion)
                {
                    // An expired daily offer is replaced by a random one from its category and
                    // then removed.
                    AddNewDailyPromotion(state);
                    needRemovePromo.Add(state);
                }
            }
        }
        foreach (var state in needRemovePromo)
        {
            generatedPromotionPool.Remove(state);
        }
        SavePromotion();
    }

    private static void RegeneratePromotion(PromotionState state)
    {
        if (state == null)
        {
            return;
        }
        if(!state.CanRegenerate)
        {
            return;
        }
        // Moves the window into the future and records the Regenerated status, which also saves.
        state.Regenerate();
        ChangeActivePromotionStatus(state, PromotionStatus.Regenerated);
    }

    private static UIPack CreatePack(PromotionState state)
    {
        if(state == null)
        {
            return null;
        }

        // Promotion packs use the offer type as id, show as new only while the status is New, take
        // price, title and description from promotion data, and pass -1 as text id.
        List<InvGameItem> items = GetItemsFromPromotionState(state);
        PromotionData promoData = ResourcesHelper.GetPromotion(state.Type);

        return new UIPack((byte)state.Type, items, state.Status == PromotionStatus.New, false, promoData.Price, state.EndPromotionTime, -1, promoData.Title, promoData.Description);
    }

    private static UIPack CreatePack(FreeGiftData data)
    {
        if(data == null)
        {
            return null;
        }
        // Gift packs use the quest id, cost 0, have no end time and take their text from the gift
        // data.
        return new UIPack(data.freeGiftQuestId, data.gameItems, false, true, 0, 0, data.textId, data.Title, data.description);
    }

    private static void AddNewPromotions(IEnumerable<PromotionState> states)
    {
        // Each state goes through AddNewPromotion, so null and duplicate states are skipped.
        foreach (PromotionState state in states)
        {
            AddNewPromotion(state);
        }
    }

    private static void AddNewDailyPromotion(DailyPackType packType)
    {
        // A category with no candidates yields null, which AddNewPromotion ignores.
        PromotionState state = GetRandomDailyPromotion(packType);
        AddNewPromotion(state);
    }

    private static void AddNewDailyPromotion(PromotionState oldPromotion)
    {
        // A regenerable replacement is pushed into the future before it is added, so it becomes
        // active only after its regeneration interval; a null draw is ignored by both calls.
        PromotionState state = GetRandomDailyPromotion(oldPromotion);
        RegeneratePromotion(state);
        AddNewPromotion(state);
    }

    private static void AddNewPromotion(PromotionState state)
    {
        if (state == null)
        {
            return;
        }
        // Types already in the pool are not added again, apart from must types.
        if (HasPromo(state.Type))
        {
            return;
        }

        generatedPromotionPool.Add(state);
        
        // A one-time offer that is neither bought nor switched off makes the active promotions
        // screen open on it; a later such offer overwrites the earlier one.
        if(state.IsOneTimePromotion && !IsPromotionUnavailable(state.Type))
        {
            AccountState.NeedShowActivePromotions = true;
            UIActivePromotions.packForStart = GetPackFromState(state);
        }

    }

    private static bool HasPromo(ResourcesShopItemType type)
    {
        // Must types never count as present, so several must entries can share the pool.
        if (type.IsMustPromotion())
        {
            return false;
        }

        foreach (PromotionState state in generatedPromotionPool)
        {
            if (type == state.Type)
            {
                return true;
            }
        }
        return false;
    }

    private static bool AcceptPlatform(DevicePlatformType platform)
    {
        // None accepts every platform; Android and Ios require the matching runtime, so in the
        // Unity editor such offers are filtered out; any other value is rejected.
        if(platform == DevicePlatformType.None)
        {
            return true;
        }
        if (platform == DevicePlatformType.Android)
        {
            return Application.platform == RuntimePlatform.Android;
        }
        if(platform == DevicePlatformType.Ios)
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        return false;
    }

    private static IEnumerable<PromotionState> ActivePromotions()
    {
        // Lazy filter over the pool; an entry is active from its start time up to, but not
        // including, its end time.
        foreach (PromotionState promo in generatedPromotionPool)
        {
            if (!promo.IsActive)
            {
                continue;
            }
            yield return promo;
        }
    }

    public static PromotionState ActivePromoWithMinEndTime()
    {
        PromotionState promo = null;
        // Strict comparison keeps the first of equal end times: with active end times 500, 300,
        // 300 the entry at index 1 is returned.
        var minEndTime = Int32.MaxValue;
        foreach (PromotionState state in ActivePromotions())
        {
            if (state.EndPromotionTime >= minEndTime)
            {
                continue;
            }
            minEndTime = state.EndPromotionTime;
            promo = state;
        }
        return promo;
    }

    private static IEnumerable<PromotionState> SortedPromotions()
    {
        var onetimePromos = new List<PromotionState>();
        var dailyPromos = new List<PromotionState>();

        // One-time offers are sorted by end time, soonest first; daily offers follow in pool
        // order.
        foreach (PromotionState state in ActivePromotions())
        {
            if (state.IsOneTimePromotion)
            {
                onetimePromos.Add(state);
            }
            else
            {
                dailyPromos.Add(state);
            }
        }

        // The comparer returns the difference of end times, so an earlier end sorts first.
        onetimePromos.Sort((state1, state2) => 
        {
            if (state1.EndPromotionTime == state2.EndPromotionTime)
            {
                return 0;
            }
            else
                return state1.EndPromotionTime - state2.EndPromotionTime;
        });

        var newList = new List<PromotionState>(onetimePromos.Count + dailyPromos.Count);
        newList.AddRange(onetimePromos);
        newList.AddRange(dailyPromos);

        return newList;
    }

    private static List<InvGameItem> GetItemsFromPromotionState(PromotionState state)
    {
        var res = new List<InvGameItem>();
        var promo = ResourcesHelper.GetPromotion(state.Type);
        // Each item type key in the promotion data becomes one item, created with the value mapped
        // to that key.
        foreach (BaseItemType itemType in promo.ItemIds.Keys)
        {
            res.Add(InvGameItem.Create((short) itemType, promo.ItemIds[itemType]));
        }
        return res;
    }

    public static void ClearAllPromotions()
    {
        // The bought and switched-off sets are kept, and nothing is saved here.
        generatedPromotionPool.Clear();
        giftPromotions.Clear();
    }

    private static void SavePromotion()
    {
        // Each state writes four fields and a trailing comma, e.g. "5,1000,4600,New," per entry;
        // LoadPromotion drops the empty piece after the last comma.
        var sb = new StringBuilder();
        foreach (PromotionState state in generatedPromotionPool)
        {
            sb.AppendFormat("{0},", state.Serialize());
        }
        AccountState.LocalSettings.ActivePromotions = sb.ToString();
    }

    public static void LoadPromotion()
    {
        // Loads only into an empty pool, so in-memory offers are not duplicated.
        if(generatedPromotionPool.Count > 0)
        {
            return;
        }
        string[] loadedString = AccountState.LocalSettings.ActivePromotions.Split(new[]{','}, StringSplitOptions.RemoveEmptyEntries);
        // Fields are read in groups of four; the bound Length - 3 keeps i + 3 in range, so with 10
        // fields the groups start at 0 and 4 and the last two fields are ignored.
        for (int i = 0; i < loadedString.Length - 3; i += 4)
        {
            PromotionState state = PromotionState.DeSerialize(loadedString[i], loadedString[i + 1], loadedString[i + 2], loadedString[i + 3]);
            // Bought or switched-off types are not restored, and an entry of the same type already
            // restored from the text is removed as well.
            if (IsPromotionUnavailable(state.Type))
            {
                foreach (PromotionState genState in generatedPromotionPool)
                {
                    if(genState.Type != state.Type)
                    {
                        continue;
                    }
                    generatedPromotionPool.Remove(genState);
                    break;
                }
            }
            else
            {
                generatedPromotionPool.Add(state);
            }
        }
        // Rewrites the stored text so filtered entries are gone from it.
        SavePromotion();
    }
}
