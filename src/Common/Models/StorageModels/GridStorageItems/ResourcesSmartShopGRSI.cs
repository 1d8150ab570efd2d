/*
 * Describes one row of the resources smart shop grid and the key that finds it. The row declares
 * its nine columns twice, as parser types and as descriptions in the same order, and each property
 * reads its column by that position, so Usd reads column 5, the Float. The key is built from
 * KeyType.ResourcesSmartShop alone, or with a ResourcesShopItemType cast to a byte as well.
 */
using System.Collections.Generic;
using Common.Types;
using Epic.DataCommon.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Models.StorageModels.GridStorageItems
{
   public class ResourcesSmartShopGRSI : GridRowStorageItem
   {
      /// <summary>
      /// The order of this list fixes the indices that the properties below pass to Get, so adding
      /// or moving a column means shifting them and the descriptions too.
      /// </summary>
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get { return new List<BaseDataType>
                      {
                         CustomLibrary.Hero,
                         CustomLibrary.Promotion,
                         CustomLibrary.BaseItemIdLevelArray,
                         BaseLibrary.Byte,
                         BaseLibrary.Byte,
                         BaseLibrary.Float,
                         BaseLibrary.String,
                         BaseLibrary.UShort,
                         BaseLibrary.UShort,
                      }; }
      }

      protected override string[] DescriptionSource
      {
         get { return new[] {"Hero", "Type", "Items ID", "Min lvl", "Max lvl", "Price in USD", "Keys", "Duration in minutes", "Regeneration time in hours"}; }
      }

      public HeroType Hero { get { return Get<HeroType>(0); } }
      public PromotionType Type { get { return Get<PromotionType>(1); } }
      public BaseItemIdLevel[] Items { get { return Get<BaseItemIdLevel[]>(2); } }
      public byte MinLevel { get { return Get<byte>(3); } }
      public byte MaxLevel { get { return Get<byte>(4); } }
      public float Usd { get { return Get<float>(5); } }
      public string Key { get { return Get<string>(6); } }
      public ushort DurationInMinutes { get { return Get<ushort>(7); } }
      public ushort RegenerationInHours { get { return Get<ushort>(8); } }
   }

   public class ResourcesSmartShopSK : GridStorageKey<ResourcesShopItemType>
   {
      public ResourcesSmartShopSK() : base((byte)KeyType.ResourcesSmartShop)
      {

      }
      /// <summary>
      /// Same key type as the parameterless form, narrowed by the byte value of the shop item type.
      /// </summary>
      public ResourcesSmartShopSK(ResourcesShopItemType resourcesShopItemType)
         : base((byte)KeyType.ResourcesSmartShop, (byte)resourcesShopItemType)
      {

      }
   }
}
