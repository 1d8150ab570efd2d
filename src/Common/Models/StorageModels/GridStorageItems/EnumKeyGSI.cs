/*
 * Exposes one grid row for every member of the enum T, in the order EnumExt.Elements returns them.
 * T1 storage keys are built through reflection from the enum value, and string keys go through
 * Enum.Parse first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.ClientServerAPI.Utils;

namespace Common.Models.StorageModels.GridStorageItems
{
   public abstract class EnumKeyGSI<T, TR, T1> : GridStorageItem<T, TR, T1>
      where T : struct
      where TR : GridRowStorageItem
      where T1 : GridStorageKey, new()
   {
      protected override int Count
      {
         get { return InnerKeys.Count(); }
      }

      protected override IEnumerable<T> InnerKeys
      {
         get { return EnumExt.Elements<T>(); }
      }

      protected override T1 GetStorageKey(T key)
      {
         // Activator.CreateInstance picks the public constructor of T1 that takes a T, so each key
         // type used here needs one; if there is none it throws MissingMethodException.
         return (T1)Activator.CreateInstance(typeof(T1), key);
      }

      protected override T1 GetStorageKey(string key)
      {
         // Enum.Parse accepts a member name or a numeric string and throws ArgumentException for
         // an unknown name.
         return GetStorageKey((T)Enum.Parse(typeof(T), key));
      }
   }
}
