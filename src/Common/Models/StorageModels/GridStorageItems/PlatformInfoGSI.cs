/*
 * Stores one byte per device platform, the castle prefix. PlatformInfoGSI gets its keys from
 * EnumKeyGSI, so every DevicePlatformType member has a row, and it declares no columns of its own.
 * EnumKeyGSI's reflection-based key creation uses the one-argument PlatformInfoSK constructor.
 * That constructor stores the platform value plus one.
 */
using System.Collections.Generic;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class PlatformInfoGRSI : GridRowStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
                   {
                      BaseLibrary.Byte,
                   };
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "Castle prefix" }; }
        }
        public byte CastlePrefix { get { return Get<byte>(0); } }
    }

    public class PlatformInfoSK : GridStorageKey<DevicePlatformType>
    {
        public PlatformInfoSK() : base((byte)KeyType.PlatformInfo)
        {
        }

        public PlatformInfoSK(DevicePlatformType devicePlatform)
           : base((byte)KeyType.PlatformInfo, (byte)((byte)devicePlatform + 1))
        {
        }

        public override string ToViewString()
        {
            // Example: platform value 0 is stored as 1; Key >> 8 gives 1, minus 1 gives 0, printed
            // as "[0]" and the enum name.
            var type = (long)(Key >> 8) - 1;
            return string.Format("[{0}] {1}", type, (DevicePlatformType)(byte)type);
        }
    }

    public class PlatformInfoGSI : EnumKeyGSI<DevicePlatformType, PlatformInfoGRSI, PlatformInfoSK>
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get { return new List<BaseDataType>(); }
        }

        protected override string[] DescriptionSource
        {
            get { return new string[] { }; }
        }
    }
}
