/*
 * Reads the crystal shop record: a bool enabled flag at index 0 and an int price multiplier at
 * index 1. For the CrystalShop key, short data falls back to the defaults true and 1.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.DataCommon
{
    public class CrystalShopStorageItem : BaseStorageItem
    {
	    private static readonly IList<DataType> _dataTypes;
	    private static readonly string[] _descriptions;

        /// <summary>
        /// This order fixes both how ByteParser splits the bytes and which default row position
        /// each getter falls back to, so it must match that row.
        /// </summary>
        static CrystalShopStorageItem()
        {
            var dataTypes = new List<DataType>();
            dataTypes.Add(DataType.Bool);
            dataTypes.Add(DataType.Int);
            _dataTypes = dataTypes;
            _descriptions = new[] { "enabled", "multiplies" };
        }

		public CrystalShopStorageItem (StorageKey key, byte[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

        public CrystalShopStorageItem(StorageKey key, object[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

		public static IList<DataType> DataTypeList
		{
		    get { return _dataTypes; }
		}

	    public bool Enabled
	    {
	        get { return GetBool(0); }
	    }

		public int PriceMultiplier
		{
			get { return GetInt(1); }
		}
    }
}
