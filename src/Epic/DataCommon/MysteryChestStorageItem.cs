/*
 * Wraps a mystery chest's storage entry in an empty layout: no data types and no descriptions go
 * to BaseStorageItem, and it adds no typed getters.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser;

namespace Epic.DataCommon
{
    /// <summary>
    /// A mystery chest's storage entry; the client reads no field of it.
    /// </summary>
    public class MysteryChestStorageItem : BaseStorageItem
    {
	    /// <summary>
	    /// DataTypeList hands out this same empty list, so callers see the layout as having no
	    /// fields.
	    /// </summary>
	    private static readonly IList<DataType> _dataTypes = ByteParser.Create();
	    private static readonly string[] _descriptions = new string[0];

		public MysteryChestStorageItem(StorageKey key, byte[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

        public MysteryChestStorageItem(StorageKey key, object[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

		public static IList<DataType> DataTypeList
		{
		    get { return _dataTypes; }
		}
    }
}
