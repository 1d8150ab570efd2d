/*
 * Defines the stat tables for weapons, armor and rings. Each row has ten typed cells that are read
 * by position through Get. The generic table keys its rows by the item enum T through EnumKeyGSI
 * and declares no header cells. Each concrete subclass pairs one item enum with its own storage
 * key type, so all three tables share the same row layout.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using Epic.DataCommon.Types;
using Common.Types.Items;
using Common.Utils.Parser.DataTypes;
using Obravel.ClientServerAPI;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Models.StorageModels.GridStorageItems
{
   /// <summary>
   /// The ten types, descriptions and Get indexes line up one for one. Inserting a column shifts
   /// every later index.
   /// </summary>
   public class ItemStatsGRSI : GridRowStorageItem
   {
      /// <summary>
      /// Entry i is the cell type that getter index i reads. Hero pairs with HeroType, Quality with
      /// QualityType and ItemShop with ItemShopType.
      /// </summary>
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get
         {
            return new List<BaseDataType>
                   {
                      CustomLibrary.Hero,
                      CustomLibrary.Quality,
                      BaseLibrary.Float,
                      BaseLibrary.Float,
                      BaseLibrary.Float,
                      BaseLibrary.Float,
                      BaseLibrary.Byte,
                      BaseLibrary.Int,
                      BaseLibrary.Int,
                      CustomLibrary.ItemShop
                   };
         }
      }

      protected override string[] DescriptionSource
      {
         get
         {
            return new[]
                   {
                      "Class", "Type", "Damage bonus", "Armor bonus", "Health bonus", "Mana bonus",
                      "Required level", "Gold price", "Crystal price", "Item shops"
                   };
         }
      }

      public HeroType Class { get { return Get<HeroType>(0); } }
      /// <summary>
      /// The description for index 1 says Type, but the cell is read as a QualityType.
      /// </summary>
      public QualityType Quality { get { return Get<QualityType>(1); } }
      public float DamageBonus { get { return Get<float>(2); } }
      public float ArmorBonus { get { return Get<float>(3); } }
      public float HealthBonus { get { return Get<float>(4); } }
      public float ManaBonus { get { return Get<float>(5); } }
      /// <summary>
      /// This is a byte cell, so the required level ranges from 0 to 255, the same range as the
      /// hero progress max level.
      /// </summary>
      public byte RequiredLevel { get { return Get<byte>(6); } }
      public int GoldPrice { get { return Get<int>(7); } }
      public int CrystalPrice { get { return Get<int>(8); } }
      public ItemShopType ItemShops { get { return Get<ItemShopType>(9); } }
      /// <summary>
      /// Combines indexes 7 and 8. For example, a gold price of 500 and a crystal price of 3 give
      /// Funds(500, 3, 0).
      /// </summary>
      public Funds Price
      {
         // The third Funds component is always 0 here.
         get { return new Funds(GoldPrice, CrystalPrice, 0); }
      }
   }

   /// <summary>
   /// Item tables have no header cells of their own. Rows are keyed by every element of the item
   /// enum T.
   /// </summary>
   public abstract class ItemStatsGSI<T, T1> : EnumKeyGSI<T, ItemStatsGRSI, T1>
      where T : struct
      where T1 : GridStorageKey, new()
   {
      /// <summary>
      /// The type list and the descriptions both stay empty, which keeps the header cell count at
      /// zero.
      /// </summary>
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get { return new List<BaseDataType>(); }
      }

      protected override string[] DescriptionSource
      {
         get { return new string[] {}; }
      }
   }

   /// <summary>
   /// Only the enum and key type are chosen here. Every column comes from ItemStatsGRSI.
   /// </summary>
   public class WeaponStatsGSI : ItemStatsGSI<WeaponItem, WeaponStatsStorageKey>
   {
   }
   public class ArmorStatsGSI : ItemStatsGSI<ArmorItem, ArmorStatsStorageKey>
   {
   }
   public class RingStatsGSI : ItemStatsGSI<RingItem, RingStatsStorageKey>
   {
   }
}
