using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Epic.DataCommon.Types;

namespace Common.Helpers
{
    public class UnitStatsHelper
    {
        /// <summary>
        /// The mob stats grid: the experience coefficients and one row of stats per mob.
        /// </summary>
        public static MobStatsGSI MobStats
        {
            get { return Obravel.ClientServerAPI.Models.Storage.Storage.Get<MobStatsGSI>(new MobStatsStorageKey()); }
        }

        /// <summary>
        /// A mob's stats at a level: each stat grows by its increase for every level above the
        /// first, so a mob of 100 HP with 10 more a level has 120 HP at level 3.
        /// </summary>
        public static UnitStatsGRSI GetMobStats(MobType mobType, byte level)
        {
            var row = MobStats.Get(mobType);
            var levels = level - 1;
            var stats = new UnitStatsGRSI();
            stats.Init(new object[]
            {
                row.Health + row.IncreaseHealth * levels,
                row.Mana + row.IncreaseMana * levels,
                row.RegenHealth,
                row.RegenMana,
                row.Strange + row.IncreaseStrange * levels,
                row.Defense + row.IncreaseDefense * levels,
                row.Con + row.IncreaseCon * levels,
                row.IncreaseHealth,
                row.IncreaseMana,
                row.IncreaseStrange,
                row.IncreaseDefense,
                row.IncreaseCon
            });
            return stats;
        }
    }
}
