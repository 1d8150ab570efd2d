/*
 * Non-generic base for grid containers. Callers can list keys and rows, parse a key string and
 * read key metadata without knowing the key, row and storage-key types. By default the container
 * declares no columns of its own.
 */
namespace Common.Models.StorageModels.GridStorageItems {
    using System;
    using System.Collections.Generic;
    using Obravel.ClientServerAPI.Models.Storage;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    public abstract class GridStorageItem : BaseStorageItem {
        protected abstract int Count { get; }

        public abstract Type ValueType { get; }

        /// <summary>
        /// Turns a key in text form into the matching storage key.
        /// </summary>
        public abstract StorageKey GetInnerStorageKey(string key);

        public abstract byte InnerGridPrimaryKeyLength { get; }

        public abstract IEnumerable<StorageKey> BaseInnerKeys { get; }

        public abstract IDictionary<StorageKey, GridRowStorageItem> BaseValues { get; }

        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>();

        protected override string[] DescriptionSource => new string[0];
    }
}
