/*
 * Reads a resource shop package record: an int value, an int bonus and a byte status. Their
 * defaults come from the parallel package arrays in the base class, with status 0.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.DataCommon
{
    public class ResourcesShopStorageItem : BaseStorageItem
    {
	    private static readonly IList<DataType> _dataTypes;
	    private static readonly string[] _descriptions;

        static ResourcesShopStorageItem()
        {
            var dataTypes = new List<DataType>();
            dataTypes.Add(DataType.Int);
            dataTypes.Add(DataType.Int);
            // Status is typed Byte so GetByte's cast matches, and the default rows store it as
            // (byte)0 for the same reason.
            dataTypes.Add(DataType.Byte);
            _dataTypes = dataTypes;
            _descriptions = new[] { "value", "bonus", "status" };
        }

		public ResourcesShopStorageItem (StorageKey key, byte[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

        public ResourcesShopStorageItem(StorageKey key, object[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

		public static IList<DataType> DataTypeList
		{
		    get { return _dataTypes; }
		}

	    public int Value
	    {
	        get { return GetInt(0); }
	    }

        public int Bonus
        {
            get { return GetInt(1); }
        }

        public ItemStatusLabel Status
        {
            // The byte is cast to ItemStatusLabel without a range check, so any stored byte value
            // passes through unchanged.
            get { return (ItemStatusLabel) GetByte(2); }
        }
    }
}
