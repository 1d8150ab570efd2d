/*
 * Checks how server storage records reach the game. Storage.Update writes byte records into the
 * persistence that Epic.DataCommon.Storage reads and into PlayerPrefs, and Storage.Remove deletes
 * them. StoragePersistence reads and writes typed fields. The GameTest base constructor runs first
 * and deletes PlayerPrefs, so each test starts with no saved records.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    using ChestStorageItem = Epic.DataCommon.ChestStorageItem;
    using DataStorage = Epic.DataCommon.Storage;
    using GameStorage = global::Storage;

    /// <summary>
    /// The game's storage: the server's storage records, kept in PlayerPrefs and read by key.
    /// </summary>
    public class GameStorageTests : GameTest
    {
        private readonly StoragePersistence _persistence = new StoragePersistence();

        public GameStorageTests()
        {
            // Initialize runs before the persistence is replaced with this test's own instance,
            // which the checks then read directly.
            GameStorage.Initialize();
            DataStorage.persistence = _persistence;
        }

        /// <summary>
        /// Encodes a chest record in the field types that ChestStorageItem reads, price first and
        /// sale flag second.
        /// </summary>
        private static byte[] Chest(int price, bool sale)
        {
            return ByteParser.ToByteArray(ChestStorageItem.DataTypeList, new object[] { price, sale });
        }

        [Fact]
        public void SyncedRecordsAreKeptInPlayerPrefsReadByKeyAndRemoved()
        {
            GameStorage.Update(new Dictionary<short, byte[]> { { (short)StorageKey.GemChestRegularPrice, Chest(250, true) } });
            GameStorage.Version = 7;

            Assert.Equal(250, DataStorage.ChestItem(StorageKey.GemChestRegularPrice).GetPrice());
            Assert.True(DataStorage.ChestItem(StorageKey.GemChestRegularPrice).IsSale);
            Assert.Equal(7, GameStorage.Version);
            // A fresh persistence that loads only from PlayerPrefs sees the record, as it would
            // after a restart.
            var restarted = new StoragePersistence();
            restarted.LoadWithPlayerPref();
            Assert.Equal(250, restarted.ChestItem(StorageKey.GemChestRegularPrice).GetPrice());

            GameStorage.Remove(new List<short> { (short)StorageKey.GemChestRegularPrice });

            Assert.False(PlayerPrefs.HasKey(StorageKey.GemChestRegularPrice.ToString()));
            // Once removed, the PlayerPrefs key (the enum's name) is gone and GetPrice falls back
            // to the default passed in.
            Assert.Equal(5, DataStorage.ChestItem(StorageKey.GemChestRegularPrice).GetPrice(5));
        }

        [Fact]
        public void EmptySyncListsChangeNothing()
        {
            // Null lists are accepted without throwing and leave the data empty.
            GameStorage.Update(null);
            GameStorage.Remove(null);

            Assert.Empty(_persistence.data);
        }

        [Fact]
        public void FieldsAreReadAndWrittenOnlyUnderTheirOwnType()
        {
            // An unset field reads null. The Int write replaces the String at index 0, and reading
            // that index under another type gives null. Nothing reaches PlayerPrefs until
            // SaveToPlayerPref.
            Assert.Null(_persistence.GetObject(StorageKey.GearChestRegularPrice, 0, DataType.Int));

            _persistence.SetObject(StorageKey.GearChestRegularPrice, 0, "cheap", DataType.String);
            _persistence.SetObject(StorageKey.GearChestRegularPrice, 0, 40, DataType.Int);
            _persistence.SetObject(StorageKey.GearChestRegularPrice, 1, false, DataType.Bool);

            Assert.Equal(40, _persistence.GetObject(StorageKey.GearChestRegularPrice, 0, DataType.Int));
            Assert.Null(_persistence.GetObject(StorageKey.GearChestRegularPrice, 0, DataType.Bool));
            Assert.False(PlayerPrefs.HasKey(StorageKey.GearChestRegularPrice.ToString()));
            _persistence.SaveToPlayerPref();
            Assert.True(PlayerPrefs.HasKey(StorageKey.GearChestRegularPrice.ToString()));
        }
    }
}
