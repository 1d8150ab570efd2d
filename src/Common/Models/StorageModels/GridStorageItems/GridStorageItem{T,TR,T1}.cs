/*
 * Maps the typed keys that a derived class lists in InnerKeys to row objects read from the shared
 * Storage. Get turns a T key, or a string key, into a T1 key and asks Storage for the TR row.
 * Values and BaseValues build dictionaries on first read and keep them for the object's lifetime.
 * EnumerableValues and BaseInnerKeys walk InnerKeys again on every enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.ClientServerAPI.Models.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
   public abstract class GridStorageItem<T, TR, T1> : GridStorageItem
      where T : struct
      where TR : GridRowStorageItem
      where T1 : GridStorageKey, new()
   {
      private IDictionary<T, TR> _values;

      public IDictionary<T, TR> Values
      {
         get
         {
            if (_values != null)
               return _values;

            // Count only sizes the dictionary here; the entries come from InnerKeys alone.
            var values = new Dictionary<T, TR>(Count);

            foreach (var innerKey in InnerKeys)
            {
               try
               {
                  // If InnerKeys yields the same key twice, Add throws ArgumentException, which is
                  // rethrown with the key in the message.
                  values.Add(innerKey, Get(innerKey));
               }
               catch (Exception e)
               {
                  throw new Exception(string.Format("Failed to add key={0}, value={1}", innerKey, Get(innerKey)), e);
               }
            }

            // The cache is stored only after every key succeeds, so a failed build leaves it null
            // and the next read starts over.
            return _values = values;
         }
         set
         {
            // ignore
         }
      }

      public override StorageKey GetInnerStorageKey(string key)
      {
         return GetStorageKey(key);
      }

      public override byte InnerGridPrimaryKeyLength
      {
         // The new() constraint lets a bare T1 be built just to read its fixed key length.
         get { return new T1().GridPrimaryKeyLength; }
      }

      public override IEnumerable<StorageKey> BaseInnerKeys
      {
         get
         {
            foreach (var innerKey in InnerKeys)
            {
               yield return GetStorageKey(innerKey);
            }
         }
      }

      private Dictionary<StorageKey, GridRowStorageItem> _baseValues;

      public override IDictionary<StorageKey, GridRowStorageItem> BaseValues
      {
         // Built from Values, so reading BaseValues first also fills the Values cache; each typed
         // key is converted again through GetStorageKey.
         get { return _baseValues ?? (_baseValues = Values.ToDictionary(x => (StorageKey)GetStorageKey(x.Key), x => (GridRowStorageItem)x.Value)); }
      }

      public override Type ValueType
      {
         get { return typeof (TR); }
      }

      protected abstract IEnumerable<T> InnerKeys { get; }

      protected abstract T1 GetStorageKey(T key);

      protected abstract T1 GetStorageKey(string key);

      public IEnumerable<KeyValuePair<T, TR>> EnumerableValues
      {
         get
         {
            foreach (var innerKey in InnerKeys)
            {
               // Unlike Values, each row is fetched anew during enumeration and nothing is cached.
               yield return new KeyValuePair<T, TR>(innerKey, Get(innerKey));
            }
         }
      }

      public TR Get(T key)
      {
         // No check against InnerKeys is made, so any key is looked up in Storage directly.
         return (TR)Obravel.ClientServerAPI.Models.Storage.Storage.Get<TR>(GetStorageKey(key));
      }

      public TR Get(string key)
      {
         return (TR)Obravel.ClientServerAPI.Models.Storage.Storage.Get<TR>(GetStorageKey(key));
      }
   }
}
