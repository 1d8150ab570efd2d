/*
 * Holds hero progression: the item's own single byte column gives the maximum hero level, and each
 * level from MinHeroLevel up to that maximum has a row with an int experience value and a float
 * coefficient. Level bytes map straight to HeroProgressStorageKey, and string keys are parsed as
 * bytes. In each class the typed getters read by the same index as the column lists and
 * descriptions.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Models.StorageModels.GridStorageItems
{
   public class HeroProgressGRSI : GridRowStorageItem
   {
      protected override IList<BaseDataType> BaseDataTypesSource
      {
         get
         {
            return new List<BaseDataType>
                   {
                      BaseLibrary.Int,
                      BaseLibrary.Float,
                   };
         }
      }

      protected override string[] DescriptionSource
      {
         get { return new[] { "Experience", "Increase coof" }; }
      }

      /// <summary>
      /// Index 0 pairs with the Int column and the "Experience" description; index 1 pairs with
      /// Float and "Increase coof".
      /// </summary>
      public int Experience { get { return Get<int>(0); } }
      public float IncreaseCoof { get { return Get<float>(1); } }
   }

   public class HeroProgressGSI : GridStorageItem<byte, HeroProgressGRSI, HeroProgressStorageKey>
   {
      public const byte MinHeroLevel = 1;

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
         get { return new[] { "Max hero level" }; }
      }

      /// <summary>
      /// Read from this item's own Byte column, not from any per-level row; InnerKeys and Count
      /// both depend on it.
      /// </summary>
      public byte MaxHeroLevel { get { return Get<byte>(0); } }

      protected override IEnumerable<byte> InnerKeys
      {
         get
         {
            // i is an int so that a MaxHeroLevel of 255 still ends the loop. If it is 0,
            // no rows are produced.
            for (int i = MinHeroLevel; i <= MaxHeroLevel; i++)
            {
               yield return (byte)i;
            }
         }
      }

      protected override HeroProgressStorageKey GetStorageKey(byte key)
      {
         return new HeroProgressStorageKey(key);
      }

      protected override HeroProgressStorageKey GetStorageKey(string key)
      {
         // byte.Parse throws FormatException for non-numeric text and OverflowException above 255.
         return GetStorageKey(byte.Parse(key));
      }

      protected override int Count
      {
         // The bytes are promoted to int, so with a maximum of 10 this gives 10 - 1 + 1 = 10,
         // matching levels 1 to 10, and a maximum of 0 gives 0 without wrapping.
         get { return MaxHeroLevel - MinHeroLevel + 1; }
      }
   }
}
