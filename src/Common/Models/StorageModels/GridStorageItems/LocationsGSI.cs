/*
 * Describes game locations at two levels. LocationsGSI keeps one LocationsGRSI row per
 * LevelProgressType from Forest1 up to, but not including, Max; each row holds bag counts, found
 * limits and the location's mob list. LocationsMobsGSI then keeps one LocationsMobsGRSI row per
 * (location, mob) pair, with the pairs taken from the mob lists in FinishLevelHelper.Locations.
 * Both key classes store each enum value plus one, and their ToViewString methods undo that
 * offset.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Types;
using Epic.DataCommon.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Models.StorageModels.GridStorageItems
{
   public class LocationsGRSI : GridRowStorageItem
   {
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get
         {
            return new List<BaseDataType>
                   {
                      BaseLibrary.Byte,
                      BaseLibrary.Byte,
                      BaseLibrary.Byte,
                      BaseLibrary.UShort,
                      BaseLibrary.Byte,
                      CustomLibrary.MobArray
                   };
         }
      }

      protected override string[] DescriptionSource
      {
         get { return new[] {"Mobs mystery bags", "Bosses mystery bags", "Solo bronze bags", "Gold found limit", "Crystal found limit", "Mobs"}; }
      }

      public byte MobsMysteryBags { get { return Get<byte>(0); } }
      public byte BossesMysteryBags { get { return Get<byte>(1); } }
      public byte SoloBronzeBags { get { return Get<byte>(2); } }
      public ushort GoldFoundLimit { get { return Get<ushort>(3); } }
      public byte CrystalFoundLimit { get { return Get<byte>(4); } }
      /// <summary>
      /// Column 5 uses CustomLibrary.MobArray rather than a BaseLibrary type. LocationsMobsGSI
      /// reads this list to decide which mob rows exist.
      /// </summary>
      public MobType[] Mobs { get { return Get<MobType[]>(5); } }
   }

   public class LocationSK : GridStorageKey<LevelProgressType>
   {
      public LocationSK() : base((byte)KeyType.Locations)
      {
      }

      /// <summary>
      /// Adding one means enum value 0 is stored as 1.
      /// </summary>
      public LocationSK(LevelProgressType levelProgressType)
         : base((byte)KeyType.Locations, (byte)((byte)levelProgressType + 1))
      {
      }

      public override string ToViewString()
      {
         // Reads the value above the low byte as the level plus one, so a stored 4 prints as "[3]"
         // followed by the enum name for 3.
         var type = (long)(Key >> 8) - 1;
         return string.Format("[{0}] {1}", type, (LevelProgressType)(byte)type);
      }
   }

   public class LocationsGSI : EnumKeyGSI<LevelProgressType, LocationsGRSI, LocationSK>
   {
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get { return new List<BaseDataType>(); }
      }

      protected override string[] DescriptionSource
      {
         get { return new string[] {}; }
      }

      protected override IEnumerable<LevelProgressType> InnerKeys
      {
         get
         {
            // Max is excluded, so it bounds the range and never gets a row of its own.
            for (var i = LevelProgressType.Forest1; i < LevelProgressType.Max; i++)
            {
               yield return i;
            }
         }
      }
   }

   public class LocationsMobsGRSI : GridRowStorageItem
   {
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get
         {
            return new List<BaseDataType>
                   {
                      BaseLibrary.UShort,
                      BaseLibrary.UShort,
                      BaseLibrary.Float,
                      BaseLibrary.Byte,
                      BaseLibrary.Byte,
                      BaseLibrary.SByte
                   };
         }
      }

      protected override string[] DescriptionSource
      {
         get { return new[] {"Count", "Gold loot value", "Gold loot probability", "Min level", "Max level", "Delta"}; }
      }

      public ushort Count { get { return Get<ushort>(0); } }
      public ushort GoldLootValue { get { return Get<ushort>(1); } }
      public float GoldLootProbability { get { return Get<float>(2); } }
      public byte MinLevel { get { return Get<byte>(3); } }
      public byte MaxLevel { get { return Get<byte>(4); } }
      public sbyte Delta { get { return Get<sbyte>(5); } }
   }

   public class LocationMobsSK : GridStorageKey
   {
      public LocationMobsSK() : base((byte)KeyType.LocationsMobs)
      {

      }

      /// <summary>
      /// The level byte and the mob byte are each stored plus one, like LocationSK, so value 0 of
      /// either enum is never stored as 0.
      /// </summary>
      public LocationMobsSK(LevelProgressType levelProgressType, MobType mobType)
         : base((byte)KeyType.LocationsMobs, (byte)((byte)levelProgressType + 1), (byte)((byte)mobType + 1))
      {
      }

      public override byte GridPrimaryKeyLength
      {
         // Two bytes, one each for the level and the mob type passed to the base constructor.
         get { return 2; }
      }

      public override string ToViewString()
      {
         // Example: if Key >> 8 is 0x0305, the low byte 5 gives level 4, the next byte 3 gives mob
         // 2, and the bracket shows the combined raw value.
         var type = (short)(Key >> 8);
         var mtype = (MobType)((byte)((type >> 8) - 1));
         var ltype = (LevelProgressType)((byte)type - 1);
         return string.Format("[{0}] - {1}", type, new LevelProgressMobType(ltype, mtype));
      }
   }

   public class LocationsMobsGSI : GridStorageItem<LevelProgressMobType, LocationsMobsGRSI, LocationMobsSK>
   {
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get { return new List<BaseDataType>(); }
      }

      protected override string[] DescriptionSource
      {
         get { return new string[] { }; }
      }

      protected override int Count
      {
         // Counting walks InnerKeys, so it reads every location row from
         // FinishLevelHelper.Locations as well.
         get { return InnerKeys.Count(); }
      }

      protected override IEnumerable<LevelProgressMobType> InnerKeys
      {
         get
         {
            // A location whose Mobs list is empty adds no keys; a mob that appears twice in one
            // list yields a duplicate key, which makes the Values build throw.
            foreach (var kv in FinishLevelHelper.Locations.Values)
            {
               foreach (var mobType in kv.Value.Mobs)
               {
                  yield return new LevelProgressMobType(kv.Key, mobType);
               }
            }
         }
      }

      protected override LocationMobsSK GetStorageKey(LevelProgressMobType key)
      {
         return new LocationMobsSK(key.ProgressType, key.MobType);
      }

      protected override LocationMobsSK GetStorageKey(string key)
      {
         var enums = new LevelProgressMobType(key);
         return GetStorageKey(enums);
      }
   }
}
