/*
 * Builds Dark Tower wave spawns and cumulative clear rewards from two Storage tables: floor rows
 * keyed by floor number, and mob rows keyed by floor plus mob type. GetFloor and GetDarkTowerMobs
 * log and return null when a row is missing. The reward methods add up floors 1 through the last
 * cleared floor, capped at DarkTower.FloorsCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils;

namespace Common.Helpers
{
    using Log = Obravel.ClientServerAPI.Utils.Log;

    public static class DarkTowerHelper
    {
        /// <summary>
        /// Floor 0 is treated as floor 1. Mob types without a mob row, with a wave index past
        /// CountPerWave, or with a count of 0 are left out of the result.
        /// </summary>
        public static Dictionary<MobType, byte> GetMobs(byte floor, byte wave)
        {
            floor = Math.Max((byte) 1, floor);
            var result = new Dictionary<MobType, byte>();

			 try {
            var floorType   = GetFloor(floor);
            if (floorType != null)
            {
                foreach (var mobType in floorType.Mobs)
                {
                    byte count      = 0;
                    var mobItem     = GetDarkTowerMobs(new FloorMobType(floor, mobType));
                    if (mobItem != null)
                    {
                        count       = wave < mobItem.CountPerWave.Length ? mobItem.CountPerWave[wave] : (byte)0;
                    }
                    if (count > 0)
                    {
                        result.Add(mobType, count);
                    }
                }
            }
			} catch (Exception) {
			// Any exception in the lookup is replaced by a new one that names only the floor and
			// wave. The original exception is not attached.
			throw new Exception(string.Format("IndexOutOfRangeException GetMobs {0} {1}", floor, wave));
			}
            return result;
        }

        /// <summary>
        /// Performs both GetRewardFunds and GetRewardBags in one pass. Example: if floors 1 and 3
        /// each give the same bag type with counts 2 and 1, that type ends at 3.
        /// </summary>
        public static void GetReward(byte lastClearedFloor, out Funds funds, out Dictionary<BagType, byte> bags)
        {
            funds = new Funds();
            bags = new Dictionary<BagType, byte>();
            // A lastClearedFloor of 0 skips the loop and returns empty funds and bags.
            for (byte i = 1; i <= Math.Min(lastClearedFloor, DarkTower.FloorsCount); i++)
            {
                var floor = GetFloor(i);
                funds += floor.Reward;
                if (floor.BagType != BagType.BagNone)
                {
                    if (bags.ContainsKey(floor.BagType))
                    {
                        bags[floor.BagType] += floor.BagCount;
                    }
                    else
                    {
                        bags[floor.BagType] = floor.BagCount;
                    }
                }
            }
        }
		public static Funds GetRewardFunds(byte lastClearedFloor)
		{
			var funds = new Funds();
			for (byte i = 1; i <= Math.Min(lastClearedFloor, DarkTower.FloorsCount); i++)
				{
			    var floor = GetFloor(i);
			    funds += floor.Reward;
			}
			return funds;
        }
		public static Dictionary<BagType, byte> GetRewardBags(byte lastClearedFloor)
		{
            var bags = new Dictionary<BagType, byte>();
			for (byte i = 1; i <= Math.Min(lastClearedFloor, DarkTower.FloorsCount); i++)
			{
			    var floor = GetFloor(i);
			    // Floors whose bag type is BagNone add funds only in GetReward and nothing here.
			    if (floor.BagType != BagType.BagNone)
			    {
			        if (bags.ContainsKey(floor.BagType))
			        {
			            bags[floor.BagType] += floor.BagCount;
			        }
			        else
			        {
			            bags[floor.BagType] = floor.BagCount;
			        }
			    }				
			}
			return bags;
		}

        #region DarkTower

        public static DarkTowerGSI DarkTower
        {
            // Fetched from Storage on every access, so GetFloor reads the current table each time.
            get { return Obravel.ClientServerAPI.Models.Storage.Storage.Get<DarkTowerGSI>(new DarkTowerSK()); }
        }

        public static DarkTowerGRSI GetFloor(byte floor)
        {
            DarkTowerGRSI item;
            if (DarkTower.Values.TryGetValue(floor, out item))
                return item;
			Log.e("[DarkTowerHelper] GetFloor {0} not found", floor);
            return null;
        }

        #endregion DarkTower

        #region DarkTowerMobs

        public static DarkTowerMobsGSI DarkTowerMobs
        {
            get { return Obravel.ClientServerAPI.Models.Storage.Storage.Get<DarkTowerMobsGSI>(new DarkTowerMobsSK()); }
        }

        public static DarkTowerMobsGRSI GetDarkTowerMobs(FloorMobType type)
        {
            var item = DarkTowerMobs.Get(type);
            if (item != null)
                return item;
			Log.e("[DarkTowerHelper] GetDarkTowerMobs {0} not found", type);
            return null;
        }

        #endregion DarkTowerMobs
    }
}
