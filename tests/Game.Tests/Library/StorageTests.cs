/*
 * Exercises the static Storage over MemoryStorage at version 4. Bytes set under a long key decode
 * on Get into a cached PriceItem, Remove clears both the saved copy and the cache, and a missing
 * key yields an uncached default. Keys print as little-endian bytes, and a missing persistence
 * makes Set throw.
 */
using System;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils.Parser;
using Xunit;

namespace Game.Tests.Library
{
    using Storage = Obravel.ClientServerAPI.Models.Storage.Storage;

    public class StorageTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets fresh storage and a fresh log.
        /// </summary>
        private readonly MemoryStorage _memory = MemoryStorage.Install(4);
        private readonly MemoryLog _log = MemoryLog.Install();

        /// <summary>
        /// Produces the bytes Storage.Set expects for a PriceItem with the given gold.
        /// </summary>
        private static byte[] Encode(int gold)
        {
            var item = new PriceItem();
            item.Init(new object[] { gold, "Axe", new int[0] });
            return ByteParser.ToByteArray(item.BaseDataTypes, item.Data);
        }

        [Fact]
        public void SetGetAndRemoveKeepOneVersionedCopy()
        {
            Storage.Set(new Dictionary<long, object> { { 513L, Encode(120) } });

            var item = Storage.Get<PriceItem>(new StorageKey(513));
            Assert.Equal(120, item.Gold);
            Assert.Same(item, Storage.Get<PriceItem>(new StorageKey(513)));
            Assert.True(_memory.Saved.ContainsKey("513/4"));

            Storage.Remove(new[] { 513L });
            Assert.Empty(_memory.Saved);
            Assert.Empty(_memory.Cached);
        }

        [Fact]
        public void MissingKeyGivesAnUncachedDefault()
        {
            var item = Storage.Get<PriceItem>(new StorageKey(7));

            Assert.Equal(0, item.Gold);
            Assert.Equal(string.Empty, item.Name);
            Assert.Empty(_memory.Cached);
            Assert.Contains(_log.Lines, l => l.StartsWith("E Storage can't instantiate: Key = 7, bytes=[7]"));
        }

        [Fact]
        public void KeysAreLittleEndianBytesAndUnsetPartsThrow()
        {
            // 513 is 0x0201, so its low byte 1 comes first: [1, 2].
            Assert.Equal("Key = 513, bytes=[1, 2]", new StorageKey(513).ToStringFull());
            Assert.Equal(new StorageKey(513), new StorageKey(513));

            Storage.Persistence = null;
            Assert.Equal("Storage: Persistence not set.", Assert.Throws<Exception>(() => Storage.Set(new StorageKey(1), new byte[0])).Message);
        }
    }
}
