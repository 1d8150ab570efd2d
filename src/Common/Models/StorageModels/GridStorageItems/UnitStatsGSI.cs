/*
 * Describes unit stats stored in a grid: each row holds twelve float stats, and each grid holds
 * three float experience coefficients, with concrete grids for mobs, raid mobs and heroes. Row and
 * grid each declare a list of column types and a parallel list of labels. Their typed properties
 * read values by position through Get<float>(index), so a column's index must match in the type
 * list, the label list and its accessor. The hero grid also limits its inner keys to four hero
 * types.
 */
using System.Collections.Generic;
using System.Net.Mime;
using Common.Models.StorageModels;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;
using Obravel.ClientServerAPI.Utils;

namespace Common.Models.StorageModels.GridStorageItems
{
    /// <summary>
    /// Row type: one grid row of twelve float columns, whose index order is set by
    /// BaseDataTypesSource.
    /// </summary>
    public class UnitStatsGRSI : GridRowStorageItem
    {
        /// <summary>
        /// A new list is built on every read, and its order is the column index used by the
        /// accessors below, so a new column must be appended here, in DescriptionSource and as an
        /// accessor with the next index (12).
        /// </summary>
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get {
                return new List<BaseDataType>
                {
                      //Definition here
                      BaseLibrary.Float,//Health
                      BaseLibrary.Float,//Mana
                      BaseLibrary.Float,//RegenHealth
                      BaseLibrary.Float,//RegenMana
                      BaseLibrary.Float,//Strange
                      BaseLibrary.Float,//Defense
                      BaseLibrary.Float,//Con
                      BaseLibrary.Float,//IncreaseHealth
                      BaseLibrary.Float,//IncreaseMana
                      BaseLibrary.Float,//IncreaseStrange
                      BaseLibrary.Float,//IncreaseDefense
                      BaseLibrary.Float,//IncreaseCon
                   };
            }
        }

        /// <summary>
        /// Twelve labels in the same order as BaseDataTypesSource; label i describes column i, e.g.
        /// "STR" at index 4 matches Strange.
        /// </summary>
        protected override string[] DescriptionSource
        {
            get {
                return new[]
                {
                    //Description here
                    "HP","MANA","Regen HP","Regen MANA",
                    "STR","DEF","CON",
                    "Increase HP","Increase Mana","Increase STR","Increase DEF","Increase CON"
                };
            }
        }

        /// <summary>
        /// Each accessor reads its fixed column index as a float, from Health at 0 to IncreaseCon
        /// at 11; the index, not the property name, picks the value.
        /// </summary>
        public float Health
        {
            get { return Get<float>(0); }
        }
        public float Mana
        {
            get { return Get<float>(1); }
        }
        public float RegenHealth
        {
            get { return Get<float>(2); }
        }
        public float RegenMana
        {
            get { return Get<float>(3); }
        }
        public float Strange
        {
            get { return Get<float>(4); }
        }
        public float Defense
        {
            get { return Get<float>(5); }
        }
        public float Con
        {
            get { return Get<float>(6); }
        }
        public float IncreaseHealth
        {
            get { return Get<float>(7); }
        }
        public float IncreaseMana
        {
            get { return Get<float>(8); }
        }
        public float IncreaseStrange
        {
            get { return Get<float>(9); }
        }
        public float IncreaseDefense
        {
            get { return Get<float>(10); }
        }
        public float IncreaseCon
        {
            get { return Get<float>(11); }
        }
    }


    /// <summary>
    /// Grid keyed by enum T, with rows of UnitStatsGRSI; T1 must have a parameterless constructor
    /// so the base can create keys itself.
    /// </summary>
    public abstract class UnitStatsGSI<T, T1> : EnumKeyGSI<T, UnitStatsGRSI, T1>
        where T : struct
        where T1 : GridStorageKey, new()
    {
        /// <summary>
        /// Grid-level columns, separate from the row columns, so their indices also start at 0.
        /// </summary>
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
                {
                    //Definition here
                      BaseLibrary.Float,//IncreaseExpCoof
                      BaseLibrary.Float,//IncreaseExpCoofLower
                      BaseLibrary.Float,//IncreaseExpCoofBigger
                   };
            }
        }

        protected override string[] DescriptionSource
        {
            get
            {
                return new[]
                {
                    "Exp coof","Exp coof lower","Exp coof bigger"
                };
            }
        }
        /// <summary>
        /// These read grid-level indices 0 to 2, not row columns, so ExpCoof and Health both use
        /// index 0 without clashing.
        /// </summary>
        public float ExpCoof
        {
            get { return Get<float>(0); }
        }
        public float ExpCoofLower
        {
            get { return Get<float>(1); }
        }
        public float ExpCoofBigger
        {
            get { return Get<float>(2); }
        }
    }


	/// <summary>
	/// Adds nothing to the base; it only fixes the enum and key types.
	/// </summary>
	public class MobStatsGSI : UnitStatsGSI<MobType, MobStatsStorageKey>
	{
		
	}

	public class RaidMobStatsGSI : UnitStatsGSI<RaidMobType, RaidMobStatsStorageKey>
	{
		
	}
	public class HeroStatsGSI : UnitStatsGSI<HeroType, HeroStatsStorageKey>
    {
        /// <summary>
        /// Only these four HeroType values are returned as inner keys; a hero type left out of this
        /// list is not among them.
        /// </summary>
        private  static readonly List<HeroType> Heroes = new List<HeroType>
        {
            HeroType.SwordsMan,
            HeroType.Mage,
            HeroType.WhiteMage,
            HeroType.Druid,
        };

        /// <summary>
        /// Replaces the base InnerKeys with the fixed Heroes list.
        /// </summary>
        protected override IEnumerable<HeroType> InnerKeys
        {
            get { return Heroes; }
        }
    }

}
