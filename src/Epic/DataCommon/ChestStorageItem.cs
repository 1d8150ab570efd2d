/*
 * Reads a chest price record as an int price at index 0 followed by a bool sale flag at index 1,
 * using the base class lookup and default fallback.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.DataCommon
{
    public class ChestStorageItem : BaseStorageItem
    {
	    private static readonly IList<DataType> _dataTypes;
	    private static readonly string[] _descriptions;

        static ChestStorageItem()
        {
            var dataTypes = new List<DataType>();
            dataTypes.Add(DataType.Int);
            dataTypes.Add(DataType.Bool);
            _dataTypes = dataTypes;
            _descriptions = new [] { "price", "sale" };
        }

		public ChestStorageItem (StorageKey key, byte[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

        public ChestStorageItem(StorageKey key, object[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

		public static IList<DataType> DataTypeList
		{
		    get { return _dataTypes; }
		}

	    public int GetPrice(int defaultvalue = 1)
	    {
            // Writes the argument into the key's default row, which is the shared DefaultObjects
            // array, before reading. The value is returned only when stored data lacks index 0,
            // and it stays for later reads of that key.
            DefaultValues[0] = defaultvalue;
            return GetInt(0);
	    }

        public bool IsSale
        {
            get { return GetBool(1); }
        }
    }
}
