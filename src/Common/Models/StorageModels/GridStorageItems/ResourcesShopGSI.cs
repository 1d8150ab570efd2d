/*
 * Holds resource shop offers: the item's own byte column is read as a ResourcesStatus, and each
 * ResourcesShopItemType from StackOfCrystals through BigPackOfGolds has a row with an int value,
 * an int bonus, a status byte and a float usd price. Keys map directly to ResourcesShopStorageKey,
 * and string keys go through Enum.Parse.
 */
using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Models.StorageModels.GridStorageItems
{
   public class ResourcesShopGRSI : GridRowStorageItem
   {
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get
         {
            return new List<BaseDataType>
                   {
                      BaseLibrary.Int,
                      BaseLibrary.Int,
                      BaseLibrary.Byte,
                      BaseLibrary.Float,
                   };
         }
      }

      protected override string[] DescriptionSource
      {
         get { return new[] { "value", "bonus", "status", "usd" }; }
      }
      public int Value { get { return Get<int>(0); } }
      public int Bonus { get { return Get<int>(1); } }
      /// <summary>
      /// Casting a byte to an enum never fails; a byte with no named member just comes out as its
      /// number.
      /// </summary>
      public ItemStatusLabel Status { get { return (ItemStatusLabel) Get<byte>(2); } }
      public float Usd { get { return Get<float>(3); } }
   }

   public class ResourcesShopGSI : GridStorageItem<ResourcesShopItemType, ResourcesShopGRSI, ResourcesShopStorageKey>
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
         get { return new[] { "Free config" }; }
      }
      public ResourcesStatus Status { get { return (ResourcesStatus)Get<byte>(0); } }

      protected override IEnumerable<ResourcesShopItemType> InnerKeys
      {
         get
         {
            // Steps by numeric value and includes both ends, so any value between the two members
            // that has no name still gets a row.
            for (var i = ResourcesShopItemType.StackOfCrystals; i <= ResourcesShopItemType.BigPackOfGolds; i = (ResourcesShopItemType)(byte)(i + 1))
            {
               yield return i;
            }
         }
      }

      protected override ResourcesShopStorageKey GetStorageKey(ResourcesShopItemType key)
      {
         return new ResourcesShopStorageKey(key);
      }

      protected override ResourcesShopStorageKey GetStorageKey(string key)
      {
         // Enum.Parse accepts a member name or a numeric string and throws ArgumentException for
         // an unknown name.
         return GetStorageKey((ResourcesShopItemType) System.Enum.Parse(typeof(ResourcesShopItemType), key));
      }

      protected override int Count
      {
         get { return 12; }
      }
   }
}
