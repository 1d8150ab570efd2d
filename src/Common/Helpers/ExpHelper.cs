/*
 * Turns total experience into a hero level and its bounds, using per-level experience steps from
 * the HeroProgress table in Storage. NextDeltaExp gives the experience needed to go from a level
 * to the next one. Calc, GetExp and DeltaExp all walk these steps cumulatively from level 1.
 */
using System;
using Common.Models.StorageModels.GridStorageItems;
using Obravel.ClientServerAPI.Utils;

namespace Common.Helpers
{
    using Log = Obravel.ClientServerAPI.Utils.Log;

    /// <summary>
    /// previous is the total experience at the start of level; next is the total needed to reach
    /// the following level.
    /// </summary>
    public class ExpRange
    {
        public int previous;
        public int next;
        public int level;

        public override string ToString()
        {
            return String.Format("Level {0}({1}; {2})", level, previous, next);
        }
    }

    public class ExpHelper
    {
        public static HeroProgressGSI StorageItem
        {
            get { return Obravel.ClientServerAPI.Models.Storage.Storage.Get<HeroProgressGSI>(new Common.Models.StorageModels.HeroProgressStorageKey()); }
        }

        public static HeroProgressGRSI GetRowStorageItem(byte level)
        {
            if (StorageItem != null)
            {
                // Levels above MaxHeroLevel read the max-level row.
                level = Math.Min(level, StorageItem.MaxHeroLevel);
                HeroProgressGRSI item;
                if (StorageItem.Values.TryGetValue(level, out item))
                    return item;
            }
            
            Log.e("[ExpHelper] GetRowStorageItem failed by level: {0}", level);
            
            // Return default row
            var res = new HeroProgressGRSI();
            // When the storage or the row is missing, the fallback row is built from an 8-byte
            // zero buffer.
            res.Init(new byte[8]);

            return res;
        }

        public static int NextDeltaExp(int level)
        {
            if (StorageItem == null)
                return Int32.MaxValue;
			// Past the max level the max-level row's Experience keeps being returned, so Calc can
			// report levels above MaxHeroLevel.
			return level < StorageItem.MaxHeroLevel ? GetRowStorageItem((byte)(level + 1)).Experience : GetRowStorageItem(StorageItem.MaxHeroLevel).Experience;
        }

        public static ExpRange Calc(int exp)
        {
            ExpRange res = new ExpRange()
            {
                level = 1,
                next = NextDeltaExp(1)
            };
            // Example: steps of 100 (level 1 to 2) then 200, with exp 150. next=100 ≤ 150, so the
            // level becomes 2 with previous 100 and next 300. The loop then stops, giving "Level
            // 2(100; 300)".
            while (res.next <= exp) {
                res.level++;
                res.previous = res.next;
                res.next += NextDeltaExp(res.level);
            }
            return res;
        }

        /// <summary>
        /// Получить значение exp при достижении указанного уровня.
        /// </summary>
        public static int GetExp(int level)
        {
            ExpRange res = new ExpRange()
            {
                level = 1,
                next = NextDeltaExp(1)
            };
            while (res.level < level)
            {
                res.level++;
                res.previous = res.next;
                res.next += NextDeltaExp(res.level);
            }
            // Any level of 1 or below returns 0.
            return res.previous;
        }

        public static int DeltaExp(int currExp, int deltaLevel)
        {
            int result = 0;
            var oldStat = ExpHelper.Calc(currExp);

            // Capped at MaxHeroLevel, and it reads StorageItem directly, with no null check.
            int limitLevel = Math.Min(oldStat.level + deltaLevel, StorageItem.MaxHeroLevel);
            while (oldStat.level < limitLevel)
            {
                oldStat.level++;
                // Adds the full width of each level passed, counted from the start of the current
                // level rather than from currExp. Example: steps 100 and 200, currExp 150,
                // deltaLevel 1 gives 200.
                int delta = oldStat.next - oldStat.previous;
                oldStat.previous = oldStat.next;
                oldStat.next += NextDeltaExp(oldStat.level);
                result += delta;
            }
            return result;
        }
    }
}
