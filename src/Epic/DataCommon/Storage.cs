/*
 * Routes typed lookups of chest, crystal shop, resources shop, dungeon and mystery chest records
 * to one static IStoragePersistence, and maps each StorageKey to the record class that describes
 * and decodes it. The five accessors forward the key unchanged to the matching backend method.
 * GetDataDescription and GetStorageItem touch no backend, so they work before persistence is set.
 * Both switch on the same key groups: one gives the group's field layout, the other builds that
 * group's item class from bytes. A key that neither switch lists gets an empty layout from one and
 * null from the other.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.DataCommon {
    /// <summary>
    /// Static facade over the storage backend, plus a key-to-type mapping for decoding stored
    /// records.
    /// </summary>
    public class Storage {
        #region Fields

        /// <summary>
        /// Must be assigned before any lookup, since every accessor dereferences it directly.
        /// </summary>
        public static IStoragePersistence persistence;

        #endregion

        #region Public methods

        /// <summary>
        /// Nothing here checks the key's group, so what the backend returns for a key from another
        /// group is up to the backend.
        /// </summary>
        public static ChestStorageItem ChestItem( StorageKey key ) {
            return persistence.ChestItem( key );
        }

        public static CrystalShopStorageItem CrystalShopItem( StorageKey key ) {
            return persistence.CrystalShopItem( key );
        }

        public static ResourcesShopStorageItem ResourcesShopItem( StorageKey key ) {
            // ResourcesHelper.GetPackageFunds calls this with a pack type's byte cast to a
            // StorageKey. It then adds the result's Value and Bonus to get what the pack gives.
            return persistence.ResourcesShopItem( key );
        }

        public static DungeonConstStorageItem DungeonConstItem( StorageKey key ) {
            return persistence.DungeonConstItem( key );
        }

        public static MysteryChestStorageItem MysteryChestItem( StorageKey key ) {
            return persistence.MysteryChestItem( key );
        }

        /// <summary>
        /// Gives the field layout for a key. Keep the key groups in step with GetStorageItem so
        /// that decoding and construction agree.
        /// </summary>
        public static IList<DataType> GetDataDescription(StorageKey key) {
            // Stacked case labels fall through to one return, so every key in a group gets its
            // item class's DataTypeList.
            switch(key) {
                case StorageKey.GearChestRegularPrice:
                case StorageKey.GearChestCrystalPrice:
                case StorageKey.GearChestLegendaryPrice:
                case StorageKey.GemChestRegularPrice:
                case StorageKey.GemChestCrystalPrice: {
                    return ChestStorageItem.DataTypeList;
                }
                // The twelve package keys are six crystal tiers and then six gold tiers, the same
                // twelve that GetStorageItem turns into ResourcesShopStorageItem.
                case StorageKey.StackOfCrystalsPackage:
                case StorageKey.BagOfCrystalsPackage:
                case StorageKey.ChestOfCrystalsPackage:
                case StorageKey.CartOfCrystalsPackage:
                case StorageKey.ShipOfCrystalsPackage:
                case StorageKey.ZeppelinOfCrystalsPackage:
                case StorageKey.StackOfGoldPackage:
                case StorageKey.BagOfGoldPackage:
                case StorageKey.ChestOfGoldPackage:
                case StorageKey.CartOfGoldPackage:
                case StorageKey.ShipOfGoldPackage:
                case StorageKey.ZeppelinOfGoldPackage: {
                    return ResourcesShopStorageItem.DataTypeList;
                }
                case StorageKey.MysteryChestCrystal:
                case StorageKey.MysteryChestGold:
                case StorageKey.MysteryChestLegendary: {
                    return MysteryChestStorageItem.DataTypeList;
                }
                case StorageKey.DungeonDesertConst:
                case StorageKey.DungeonSwampConst: {
                    return DungeonConstStorageItem.DataTypeList;
                }
                // CrystalShop is the only key whose group has a single member.
                case StorageKey.CrystalShop: {
                    return CrystalShopStorageItem.DataTypeList;
                }
                // Unknown keys get an empty layout rather than an error.
                default: {
                    // Each call builds a new empty list, so a caller that changes it affects no
                    // other caller.
                    return new List<DataType>();
                }
            }
        }

        /// <summary>
        /// Builds the typed item for a key from raw bytes. Each group of keys shares one item
        /// class.
        /// </summary>
        public static BaseStorageItem GetStorageItem(StorageKey key, byte[] bytes) {
            // Every constructor gets the key along with the bytes, so an item built from a shared
            // class still records which key of its group it came from.
            switch(key) {
                case StorageKey.GearChestRegularPrice:
                case StorageKey.GearChestCrystalPrice:
                case StorageKey.GearChestLegendaryPrice:
                case StorageKey.GemChestRegularPrice:
                case StorageKey.GemChestCrystalPrice: {
                    // The five chest price keys, both gear and gem, share ChestStorageItem,
                    // matching the ChestStorageItem.DataTypeList group above.
                    return new ChestStorageItem(key, bytes);
                }
                case StorageKey.StackOfCrystalsPackage:
                case StorageKey.BagOfCrystalsPackage:
                case StorageKey.ChestOfCrystalsPackage:
                case StorageKey.CartOfCrystalsPackage:
                case StorageKey.ShipOfCrystalsPackage:
                case StorageKey.ZeppelinOfCrystalsPackage:
                case StorageKey.StackOfGoldPackage:
                case StorageKey.BagOfGoldPackage:
                case StorageKey.ChestOfGoldPackage:
                case StorageKey.CartOfGoldPackage:
                case StorageKey.ShipOfGoldPackage:
                case StorageKey.ZeppelinOfGoldPackage: {
                    return new ResourcesShopStorageItem(key, bytes);
                }
                case StorageKey.MysteryChestCrystal:
                case StorageKey.MysteryChestGold:
                case StorageKey.MysteryChestLegendary: {
                    return new MysteryChestStorageItem(key, bytes);
                }
                case StorageKey.DungeonDesertConst:
                case StorageKey.DungeonSwampConst: {
                    return new DungeonConstStorageItem(key, bytes);
                }
                case StorageKey.CrystalShop: {
                    return new CrystalShopStorageItem(key, bytes);
                }
                // Unknown keys yield null, so callers must check the result before use.
                default: {
                    return null;
                }
            }
        }

        #endregion
    }
}
