using System.Collections.Generic;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser;

namespace Epic.DataCommon
{
    /// <summary>
    /// A dungeon's constants: the minutes a restart waits per level and at most, and the teeth a
    /// level gives per level and at most.
    /// </summary>
    public class DungeonConstStorageItem : BaseStorageItem
    {
	    private static readonly IList<DataType> _dataTypes = ByteParser.Create(DataType.Int, DataType.Int, DataType.Int, DataType.Int);
	    private static readonly string[] _descriptions = { "koef time", "time max", "koef teeth", "max teeth" };

		public DungeonConstStorageItem(StorageKey key, byte[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

        public DungeonConstStorageItem(StorageKey key, object[] data)
            : base(key, data, _dataTypes, _descriptions)
        {
        }

		public static IList<DataType> DataTypeList
		{
		    get { return _dataTypes; }
		}

        public int KoefTime
        {
            get { return GetInt(0); }
        }

        public int TimeMax
        {
            get { return GetInt(1); }
        }

        public int KoefTeeth
        {
            get { return GetInt(2); }
        }

        public int MaxTeeth
        {
            get { return GetInt(3); }
        }
    }
}
