/*
 * Builds storage keys from byte arrays whose first byte is a StorageKeyType and whose later bytes,
 * if present, identify one entry. Parameterless constructors give the bare type key, and typed
 * constructors append the entry id. Mob and hero keys store the enum value plus one, and their
 * ToViewString shifts Key right by 8 bits and subtracts one to undo that. Item stats keys store a
 * short id as a low byte followed by a high byte.
 */
using Common.Types;
using Epic.DataCommon.Types;
using StorageKey = Obravel.ClientServerAPI.Models.Storage.StorageKey;
using Obravel.ClientServerAPI.Models.Storage;

namespace Common.Models.StorageModels
{
	//Storage + Grid 

    public class SimpleStorageKey : StorageKey
    {
        /// <summary>
        /// The key is the StorageKeyType value cast to short.
        /// </summary>
        public SimpleStorageKey(StorageKeyType storageKey)
            : base((short)storageKey)
        {
        }
    }

    public class HeroProgressStorageKey : GridStorageKey
    {
        /// <summary>
        /// Type byte only, with no level byte.
        /// </summary>
        public HeroProgressStorageKey() : base(new byte[] { (byte)StorageKeyType.HeroProgress }) { }

        /// <summary>
        /// Type byte followed by the level byte, stored without an offset.
        /// </summary>
        public HeroProgressStorageKey(byte level)
            : base(new byte[] { (byte)StorageKeyType.HeroProgress, level })
        {
        }

        /// <summary>
        /// Shifts Key right by 8 bits, dropping the low byte, and prints the rest with no offset
        /// correction, unlike the mob and hero keys.
        /// </summary>
        public override string ToViewString()
        {
            return (Key >> 8).ToString();
        }
    }

    /// <summary>
    /// Base for grid keys; the parameterless constructor passes an empty byte array.
    /// </summary>
    public abstract class GridStorageKey : StorageKey
    {
        protected GridStorageKey() : base(new byte[] {}) { }

        protected GridStorageKey(params byte[] bytes) : base(bytes) { }

        /// <summary>
        /// Returns 1 unless overridden; no class here overrides it.
        /// </summary>
        public virtual byte GridPrimaryKeyLength { get { return 1; } }
    }


	
	/// <summary>
	/// T only ties a key class to its enum; no member here uses it.
	/// </summary>
	public abstract class GridStorageKey<T> : GridStorageKey where T : struct
	{
		protected GridStorageKey() { }

		protected GridStorageKey(params byte[] bytes) : base(bytes) { }
	}
	 
    //Storage
	 public class ResourcesShopStorageKey : GridStorageKey<ResourcesShopItemType>
	 {
         /// <summary>
         /// Bare ResourcesShop type byte; the other constructor appends the item byte.
         /// </summary>
         public ResourcesShopStorageKey()
			  : base(new byte[] { (byte)StorageKeyType.ResourcesShop }) { }

         public ResourcesShopStorageKey(ResourcesShopItemType resourcesShopItemType)
			  : base(new byte[] { (byte)StorageKeyType.ResourcesShop, (byte)resourcesShopItemType }) 
		 { }
	 }

    public class ChestStorageKey : GridStorageKey<ChestItemType>
    {
        public ChestStorageKey()
            : base(new byte[] { (byte)StorageKeyType.Chest })
        {
        }

        public ChestStorageKey(ChestItemType chestItemType)
            : base(new byte[] { (byte)StorageKeyType.Chest, (byte)chestItemType })
        {
        }
    }


	public class MobStatsStorageKey : GridStorageKey<MobType>
	{
        public MobStatsStorageKey()
			  : base(new byte[] { (byte)StorageKeyType.GlobalMob }) { }
        /// <summary>
        /// Stores the mob value plus one; the sum is cast back to byte, so a value of 255 wraps to
        /// 0.
        /// </summary>
        public MobStatsStorageKey(MobType mobType)
            : base(new byte[] { (byte)StorageKeyType.GlobalMob, (byte)((byte)mobType + 1) })
		{
		}

        /// <summary>
        /// Undoes the +1 offset: a shifted value of 4 gives v = 3 and prints "[3] " followed by the
        /// MobType name for 3.
        /// </summary>
        public override string ToViewString()
        {
            var v = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", v, (MobType)((byte)v));
        }
	}

	public class RaidMobStatsStorageKey : GridStorageKey<RaidMobType>
	{
         public RaidMobStatsStorageKey()
			  : base(new byte[] { (byte)StorageKeyType.RaidMob }) { }

         /// <summary>
         /// Stores the raid mob value without the +1 offset that mob and hero keys use.
         /// </summary>
         public RaidMobStatsStorageKey(RaidMobType raidMobType)
			  : base(new byte[] { (byte)StorageKeyType.RaidMob, (byte)raidMobType }) 
		 { }
	}

	public class HeroStatsStorageKey : GridStorageKey<HeroType>
	{
         public HeroStatsStorageKey()
			  : base(new byte[] { (byte)StorageKeyType.GlobalHero }) { }

         /// <summary>
         /// Same +1 offset as the mob key, which ToViewString below subtracts again.
         /// </summary>
         public HeroStatsStorageKey(HeroType heroType)
			  : base(new byte[] { (byte)StorageKeyType.GlobalHero, (byte)((byte)heroType + 1) })
		 { }

        public override string ToViewString()
        {
            var v = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", v, (HeroType)((byte)v));
        }
	}

    public abstract class ItemStatsStorageKey<T> : GridStorageKey<T>
        where T : struct
    {
        protected ItemStatsStorageKey() { }
        protected ItemStatsStorageKey(params byte[] bytes) : base(bytes) { }

        /// <summary>
        /// Bytes are type, then the low byte of s, then the high byte; e.g. s = 300 (0x012C) gives
        /// {type, 0x2C, 0x01}, and only the low byte of type is kept.
        /// </summary>
        public ItemStatsStorageKey(StorageKeyType type, short s)
            : base(new byte[] { (byte)(short)type, (byte)s, (byte)((short)s >> 8) }) 
        { }
    }

    public class WeaponStatsStorageKey : ItemStatsStorageKey<Common.Types.Items.WeaponItem>
    {
        public WeaponStatsStorageKey()
            : base(new byte[] { (byte)StorageKeyType.WeaponItem }) { }

        /// <summary>
        /// The enum goes through short, so an id must fit in 16 bits to survive the two-byte split;
        /// the cast on the type gives back the same value.
        /// </summary>
        public WeaponStatsStorageKey(Common.Types.Items.WeaponItem weaponItem)
            : base((StorageKeyType)(short)StorageKeyType.WeaponItem, (short)weaponItem) 
		{ }
    }

    public class ArmorStatsStorageKey : ItemStatsStorageKey<Common.Types.Items.ArmorItem>
    {
        public ArmorStatsStorageKey()
            : base(new byte[] { (byte)StorageKeyType.ArmorItem }) { }

        public ArmorStatsStorageKey(Common.Types.Items.ArmorItem armorItem)
            : base((StorageKeyType)(short)StorageKeyType.ArmorItem, (short)armorItem) 
		{ }
    }

    public class RingStatsStorageKey : ItemStatsStorageKey<Common.Types.Items.RingItem>
    {
        public RingStatsStorageKey()
            : base(new byte[] { (byte)StorageKeyType.RingItem }) { }

        public RingStatsStorageKey(Common.Types.Items.RingItem ringItem)
            : base((StorageKeyType)(short)StorageKeyType.RingItem, (short)ringItem) 
		{ }
    }

}
