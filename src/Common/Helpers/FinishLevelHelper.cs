/*
 * Does end-of-level bookkeeping: experience from killed mobs, bag and currency limits from the
 * location config, and checking a kill report against the location's mob table. Location rows and
 * per-location mob rows come from Storage. A missing row is logged and becomes null, which the
 * getters turn into 0 or an empty dictionary. CheckMobs relies on GetMobs, so its result follows
 * the same location and mob rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Models;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Helpers
{
    using Log = Obravel.ClientServerAPI.Utils.Log;

    public class FinishLevelHelper
    {
        /// <summary>
        /// Each (type, level) entry gives health * count * (coof + levelDiff * inner), rounded per
        /// entry. Example: health 200, count 3, coof 0.5, diff +2, coofBigger 0.1 gives
        /// 200*3*(0.5+0.2) = 420. At diff 0 only coof applies.
        /// </summary>
        public static int GetExp(Dictionary<MobTypeLevel, ushort> mobs, byte heroLevel)
        {
            var result = 0;
            var coof = UnitStatsHelper.MobStats.ExpCoof;
            var coofLower = UnitStatsHelper.MobStats.ExpCoofLower;
            var coofBigger = UnitStatsHelper.MobStats.ExpCoofBigger;
            foreach (var pair in mobs)
            {
                var hp = UnitStatsHelper.GetMobStats(pair.Key.MobType, pair.Key.Level).Health;
                var diffLevel = pair.Key.Level - heroLevel;
                result += BaseHelper.Round(hp * pair.Value * (coof + diffLevel * GetInnerCoof(diffLevel, coofBigger, coofLower)));
            }

            return result;
        }

        /// <summary>
        /// The 1 returned for equal levels is multiplied by a diff of 0, so it does not change the
        /// result.
        /// </summary>
        private static float GetInnerCoof(int diff, float coofBigger, float coofLower)
        {
            if (diff > 0) //сильнее
                return coofBigger;
            if (diff < 0) //слабее
                return coofLower;

            return 1;
        }

        public static byte GetBronzeBagCount(LevelProgressType levelProgress, bool isSolo)
        {
            // Bronze bags are granted only for solo runs.
            if (isSolo)
            {
                var location = GetLocation(levelProgress);
                return location == null ? (byte)0 : location.SoloBronzeBags;
            }
            return 0;
        }

        public static byte GetBagCount(LevelProgressType levelProgress)
        {
            // The sum is cast to byte.
            return (byte)(GetBossBagCount(levelProgress) + GetMobBagCount(levelProgress));
        }

        public static byte GetBossBagCount(LevelProgressType levelProgress)
        {
            var location = GetLocation(levelProgress);
            return location == null ? (byte)0 : location.BossesMysteryBags;
        }

        public static byte GetMobBagCount(LevelProgressType levelProgress)
        {
            var location = GetLocation(levelProgress);
            return location == null ? (byte)0 : location.MobsMysteryBags;
        }
        public static int GetMaxGold(LevelProgressType levelProgress)
        {
            var location = GetLocation(levelProgress);
            return location == null ? 0 : location.GoldFoundLimit;
        }

        public static int GetMaxCrystal(LevelProgressType levelProgress)
        {
            var location = GetLocation(levelProgress);
            return location == null ? 0 : location.CrystalFoundLimit;
        }

        public static Dictionary<MobType, LocationsMobsGRSI> GetMobs(LevelProgressType levelProgress)
        {
            var location = GetLocation(levelProgress);
            if (location == null)
                return new Dictionary<MobType, LocationsMobsGRSI>();
            // Keys come from location.Mobs. A type listed twice there would make Add throw.
            var result = new Dictionary<MobType, LocationsMobsGRSI>(location.Mobs.Length);
            foreach (var mobType in location.Mobs)
            {
                // GetLocationMobs can return null, so a value here may be null, and CheckMobs
                // then treats that entry as not found.
                result.Add(mobType, GetLocationMobs(new LevelProgressMobType(levelProgress, mobType)));
            }
            return result;
        }

        /// <summary>
        /// Changes mobsKill in place: it removes entries with an unknown type or a level out of
        /// range, and lowers counts so that a type's kills at all its levels stay within the
        /// configured limit. Returns true if anything was changed.
        /// Keys are copied to an array first so the dictionary can be changed during the loop.
        /// </summary>
        public static bool CheckMobs(Dictionary<MobTypeLevel, ushort> mobsKill, LevelProgressType levelProgress)
        {
            var mobs     = GetMobs(levelProgress);
            bool error  = false;
            // Running kill total per mob type across all its levels. Keys are visited in
            // dictionary order, and that order decides which levels keep their kills.
            var typeKills = new Dictionary<MobType, int>();

            foreach (var mobLevelPair in mobsKill.Keys.ToArray())
            {
                // mobsKill: (MobType, Level) -> Count
                ushort clientMobCount    = mobsKill[mobLevelPair];
                int countedBefore;
                typeKills.TryGetValue(mobLevelPair.MobType, out countedBefore);

                // mobs: MobType -> (count, minLevel, maxLevel)
                LocationsMobsGRSI mobGSI;
                // A mob type whose row is null takes the not-found path below and is removed.
                if (mobs.TryGetValue(mobLevelPair.MobType, out mobGSI) && mobGSI != null)
                {
                    if (mobLevelPair.Level < mobGSI.MinLevel || mobLevelPair.Level > mobGSI.MaxLevel)
                    {
                        Log.e("Mob level check is failed: type={0}, level={1}, count {2}, level range = [{3}, {4}], levelProgress={5}", mobLevelPair.MobType, mobLevelPair.Level, clientMobCount, mobGSI.MinLevel, mobGSI.MaxLevel, levelProgress);
                        error = true;
                        mobsKill.Remove(mobLevelPair);
                    }
                    else
                    {
                        // Example: a type limit of 5 with kills (A,1)=3 then (A,2)=4. The first
                        // keeps 3; the second is cut to 5-3 = 2. countedBefore never exceeds
                        // Count, because each stored value is capped, so the subtraction stays
                        // non-negative.
                        if (countedBefore + clientMobCount > mobGSI.Count)
                        {
                            Log.e("Mob count check is failed: type={0}, level={1}, count was {2} set count={3}, levelProgress={4}", mobLevelPair.MobType, mobLevelPair.Level, clientMobCount, mobGSI.Count - countedBefore, levelProgress);
                            mobsKill[mobLevelPair] = (ushort)(mobGSI.Count - countedBefore);
                            error = true;
                        }
                        typeKills[mobLevelPair.MobType] = countedBefore + mobsKill[mobLevelPair];
                    }
                    // Skips the not-found removal for types that have a row.
                    continue;
                }
                Log.e("Mob not finded failed: type={0}, level={1}, count {2}, levelProgress={3}", mobLevelPair.MobType, mobLevelPair.Level, clientMobCount, levelProgress);
                error = true;
                mobsKill.Remove(mobLevelPair);
            }
            return error;
        }

        #region Locations

        public static LocationsGSI Locations
        {
            // Fetched from Storage on every access.
            get { return Obravel.ClientServerAPI.Models.Storage.Storage.Get<LocationsGSI>(new LocationSK()); }
        }

        public static LocationsGRSI GetLocation(LevelProgressType levelProgressType)
        {
            LocationsGRSI item;
            if (Locations.Values.TryGetValue(levelProgressType, out item))
                return item;
			Log.e("[FinishLevelHelper] GetLocation {0} not found", levelProgressType);
            return null;
        }

        #endregion Locations

        #region LocationsMobs

        public static LocationsMobsGSI LocationsMobs
        {
            get { return Obravel.ClientServerAPI.Models.Storage.Storage.Get<LocationsMobsGSI>(new LocationMobsSK()); }
        }

        public static LocationsMobsGRSI GetLocationMobs(LevelProgressMobType type)
        {
            var item = LocationsMobs.Get(type);
            if (item != null)
                return item;
			Log.e("[FinishLevelHelper] GetLocationMobs {0} not found", type);
            return null;
        }

        #endregion LocationsMobs
    }
}
