/*
 * Represents one stored record, identified by a StorageKey, as an array of values whose positions
 * are typed by a schema list. Subclasses pass their own schema and field names, then read fields
 * through the protected typed getters, which all go through GetObject. If the schema lacks the
 * index, the requested type differs, or the data is too short, GetObject falls back to the key's
 * default row in the static DefaultObjects table. It logs an error in the first two cases.
 */
using System;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.DataCommon
{
	using Log = Obravel.ClientServerAPI.Utils.Log;

	public abstract class BaseStorageItem
	{
        /// <summary>
        /// Parses the raw bytes into objects in the order given by dataTypes, then hands them to
        /// the object-array constructor, so both paths end in the same state.
        /// </summary>
        protected BaseStorageItem(StorageKey storageKey, byte[] bytes, IList<DataType> dataTypes, string[] descriptionses)
            : this(storageKey, ByteParser.ToObjects(dataTypes, bytes), dataTypes, descriptionses)
        {
        }

		protected BaseStorageItem (StorageKey storageKey, object[] data, IList<DataType> dataTypes, string[] descriptionses)
		{
		    Data = data;
		    Key = storageKey;
		    DataTypes = dataTypes;
		    Descriptions = descriptionses;
		}

        // Server values for packages
        // data size 12
        public static int[] PackageBonuses = {0, 5, 15, 40, 125, 300, 0, 1000, 3000, 8000, 25000, 60000};
        /// <summary>
        /// PackageValues and PackageBonuses are read in parallel by index: entry i of each becomes
        /// the value and bonus of the i-th package key below. For example, index 7 gives
        /// BagOfGoldPackage value 10000 and bonus 1000. Both must stay declared above
        /// DefaultObjects, since static fields initialize in text order and DefaultObjects reads
        /// them.
        /// </summary>
        public static int[] PackageValues = {20, 50, 100, 200, 500, 1000, 4000, 10000, 20000, 40000, 100000, 200000};

        /// <summary>
        /// Each default row uses the same positions as the matching subclass schema. The ints are
        /// copied in when the table is built, so later changes to the package arrays do not reach
        /// it. Seeds, Boxes and Keys each hold a single int[] at index 0.
        /// </summary>
        public static IDictionary<StorageKey, object[]> DefaultObjects = new Dictionary<StorageKey, object[]> {
            // chest - price, sale?
            // data size 2,2,2
            { StorageKey.GearChestRegularPrice, new object[] { 1, false } },
			{ StorageKey.GearChestCrystalPrice, new object[] { 1, false } },
			{ StorageKey.GemChestRegularPrice, new object[] { 1, false } },

            { StorageKey.GemChestCrystalPrice, new object[] { 1, false } },
            { StorageKey.GearChestLegendaryPrice, new object[] { 1, false } },


		    // crystal shop - enabled, price multiplier
		    { StorageKey.CrystalShop, new object[] { true, 1 } },

		    // network settings
		    // data size 2
		    { StorageKey.NetworkSettings, new object[] { true, 1 } },

            // resource shop - value, bonus, status
            // data size 12
            {StorageKey.StackOfCrystalsPackage, new object[] {PackageValues[0], PackageBonuses[0], (byte) 0}},
            {StorageKey.BagOfCrystalsPackage, new object[] {PackageValues[1], PackageBonuses[1], (byte) 0}},
            {StorageKey.ChestOfCrystalsPackage, new object[] {PackageValues[2], PackageBonuses[2], (byte) 0}},
            {StorageKey.CartOfCrystalsPackage, new object[] {PackageValues[3], PackageBonuses[3], (byte) 0}},
            {StorageKey.ShipOfCrystalsPackage, new object[] {PackageValues[4], PackageBonuses[4], (byte) 0}},

            {StorageKey.ZeppelinOfCrystalsPackage, new object[] {PackageValues[5], PackageBonuses[5], (byte) 0}},
            {StorageKey.StackOfGoldPackage, new object[] {PackageValues[6], PackageBonuses[6], (byte) 0}},
            {StorageKey.BagOfGoldPackage, new object[] {PackageValues[7], PackageBonuses[7], (byte) 0}},
            {StorageKey.ChestOfGoldPackage, new object[] {PackageValues[8], PackageBonuses[8], (byte) 0}},
            {StorageKey.CartOfGoldPackage, new object[] {PackageValues[9], PackageBonuses[9], (byte) 0}},
            {StorageKey.ShipOfGoldPackage, new object[] {PackageValues[10], PackageBonuses[10], (byte) 0}},
            {StorageKey.ZeppelinOfGoldPackage, new object[] {PackageValues[11], PackageBonuses[11], (byte) 0}},

            // pack - - value, bonus, bonusMin, bonusStep, timeHour, timeMinStart, timeMinFinish
            // data size 2,1,1,1,1,1,1
            {StorageKey.Pack0, new object[] {240, (byte) 5, (byte) 16, (byte) 2, (byte) 8, (byte) 7, (byte) 1}},
            {StorageKey.Pack1, new object[] {320, (byte) 10, (byte) 24, (byte) 3, (byte) 8, (byte) 7, (byte) 1}},


		    // seeds
			{
				StorageKey.Seeds, new object[]
				{
					new[]{355,480,507,381,390,378,387,375,384,232}
				}
			},

            // boxes
            {
                StorageKey.Boxes, new object[] {
                        new []{484,511,393,396,394,397,395,398,356,355,479,506,374,365,371,362,368,359}
                }
            },
	        
            // keys
            {
                StorageKey.Keys, new object[]{ 
                        new [] { 483, 510, 348, 351, 349, 352, 350, 353, 356, 355, 190, 189, 188 }
                }
            },
	    };

        private object[] _defaultValues;

        /// <summary>
        /// Looks up the key's row once and caches it; a missing key leaves the cache null, so the
        /// lookup repeats on each access. The returned array is the table's own object, so writes
        /// into it are seen by every item with that key.
        /// </summary>
        public object[] DefaultValues
        {
            get
            {
                if (_defaultValues != null)
                {
                    return _defaultValues;
                }
                DefaultObjects.TryGetValue(Key, out _defaultValues);
                return _defaultValues;
            }
            protected set { _defaultValues = value; }
        }
		
		public object[] Data { get; private set; }
		public StorageKey Key { get; private set; }
		
		public IList<DataType> DataTypes { get; private set; }
		public string[] Descriptions { get; private set; }

		/// <summary>
		/// Returns null when the key has no default row or the row is shorter than index.
		/// </summary>
		private object DefaultValue(int index)
		{
			if (DefaultValues != null && DefaultValues.Length > index)
			{
				return DefaultValues[index];
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Checks run in order: the index must be within the schema, the schema type must equal the
        /// requested one, and the data must be long enough; each failure returns the default
        /// instead. Example: a GearChestRegularPrice chest built from a one-element array and asked
        /// for GetBool(1) passes both schema checks, finds Data.Length 1, and returns the default
        /// false.
        /// </summary>
        private object GetObject(int index, DataType type)
        {
            if (DataTypes.Count <= index)
            {
                Log.e("Requested out of bounds storage index for key {0}, at index {1}, requested type {2}.", Key, index, type);
                return DefaultValue(index);
            }

            if (DataTypes[index] != type)
            {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.", Key, index, type, DataTypes[index]);
                return DefaultValue(index);
            }

	        if (Data != null && Data.Length > index)
	        {
                return Data[index];
	        }
            else
            {
                return DefaultValue(index);
            }
        }

        /// <summary>
        /// Each getter unboxes with a direct cast, so the stored object must be exactly the
        /// requested type; for example, a boxed int read through GetByte throws
        /// InvalidCastException.
        /// </summary>
        protected int GetInt(int index)
        {
            return (int)GetObject(index, DataType.Int);
        }

        protected bool GetBool(int index)
        {
            return (bool)GetObject(index, DataType.Bool);
        }

        protected byte GetByte(int index)
        {
            return (byte)GetObject(index, DataType.Byte);
        }

        protected string GetString(int index)
        {
            return (string)GetObject(index, DataType.String);
        }

        protected int[] GetIntArray(int index)
        {
            return (int[])GetObject(index, DataType.IntArray);
        }

        protected byte[] GetByteArray(int index)
        {
            return (byte[])GetObject(index, DataType.ByteArray);
        }
	}
}
