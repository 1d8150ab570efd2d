/*
 * Keeps a fixed set of small local flags and counters in a singleton and stores them as one bit
 * array. Each key has a bit width in sizes, and the array holds the keys one after another in enum
 * order. Every write through AddValueForKey rewrites the whole array to storage. Loading pads or
 * cuts the stored array to the total width, then reads each field back at its offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public class LocalData
{
	private Dictionary<LocalDataKeys, object> innerData;
	/// <summary>
	/// Bit width of each key's field. A SortedDictionary iterates in enum order, so the write order
	/// in ToBitArray and the read offsets in FromBitArray agree. Adding a key changes the offsets
	/// of every key after it. The widths add up to 137 bits.
	/// </summary>
	private SortedDictionary<LocalDataKeys, int> sizes;

	private LocalData()
	{
		sizes = new SortedDictionary<LocalDataKeys, int> {
			{ LocalDataKeys.Upgrades, 32 },
			{ LocalDataKeys.Quests, 32 },
			{ LocalDataKeys.FacebookFriendsRequested, 1 },
			{ LocalDataKeys.SocialConnectBonusReceived, 1 },
			{ LocalDataKeys.HomeTutorial, 1 },
			{ LocalDataKeys.ForestTutorial, 1 },
			{ LocalDataKeys.ScrollTutorials, 32 },
			{LocalDataKeys.WelcomeNewShowed, 1},
			{LocalDataKeys.WelcomeNewCreateTime, 32},
			{ LocalDataKeys.ForestLocationEnd, 1},
			{ LocalDataKeys.DesertLocationEnd, 1},
			{ LocalDataKeys.CraftTutorial, 1},
			{ LocalDataKeys.SwampLocationEnd, 1}
		};
		// Empty until loaded. A key that is missing here is written as zero bits of its full
		// width.
		innerData = new Dictionary<LocalDataKeys, object>();
	}

	#region iVars
	public enum LocalDataKeys
	{
		Upgrades = 0,
		Quests,
		FacebookFriendsRequested,
		SocialConnectBonusReceived,
		HomeTutorial,
		ForestTutorial,
		ScrollTutorials,
		WelcomeNewShowed,
		WelcomeNewCreateTime,
		ForestLocationEnd,
		DesertLocationEnd,
		CraftTutorial,
		SwampLocationEnd
	};
	private static LocalData instance;
	#endregion

	#region Helpers
	public static LocalData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LocalData();
				// instance is set before LoadFromDisk runs, so the Instance calls inside loading
				// get this object rather than building another one.
				LoadFromDisk();
			}

			return instance;
		}
	}

	/// <summary>
	/// Packs the bit array into ints and XORs them. With 137 bits this gives (137 &gt;&gt; 5) + 1 =
	/// 5 ints, the last one only partly filled.
	/// </summary>
	public override int GetHashCode()
	{
		var bits = ToBitArray();
		int[] ints = new int[(bits.Length >> 5) + 1];
		bits.CopyTo(ints, 0);
		int hash = 0;
		foreach (int i in ints)
		{
			hash ^= i;
		}

		return hash;
	}

	#region Binary Data
	public byte[] ToBinaryData()
	{
		var bits = ToBitArray();

		// One byte more than the whole bytes: 137 bits give (137 >> 3) + 1 = 18 bytes.
		byte[] bytes = new byte[(bits.Length >> 3) + 1];
		bits.CopyTo(bytes, 0);
		return bytes;
	}

	public void FromBinaryData(byte[] data)
	{
		var bits = new BitArray(data);
		// Data shorter than GetTotalLength() / 8 bytes (137 / 8 = 17) is padded to the full bit
		// length before reading. Longer data is read as it is.
		if (data.Length < GetTotalLength() / 8)
		{
			// Try to migrate - change BitArray size
			bits = Migrate(bits, GetTotalLength());
		}

		FromBitArray(bits);
	}
	#endregion
	#region BitArray
	private BitArray ToBitArray()
	{
		// Starts empty and grows one field at a time; AppendArray returns a new array on each
		// step.
		BitArray arr = new BitArray(0);

		object obj = null;
		foreach (var key in sizes.Keys)
		{
			if (innerData.TryGetValue(key, out obj))
			{
				// A stored value takes as many bits as its runtime type, not the width in sizes.
				// So values must have the type that matches their key's width, or later fields
				// move.
				arr = AppendValue(arr, obj);
			}
			else
			{
				arr = AppendEmpty(arr, sizes[key]);
			}
		}

		return arr;
	}


	private void FromBitArray(BitArray arr)
	{
		try
		{
			int pos = 0;
			foreach (var key in sizes.Keys)
			{
				var value = ObjectFromBits(arr, pos, key);
				// The offset moves by the width declared in sizes, whatever the type read.
				pos += sizes[key];

				// AddValueForKey saves the whole array each time, so loading writes storage once
				// per key.
				AddValueForKey(key, value);
			}
		}
		catch (Exception ex)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to load local data from bit array, its length {0}.", arr.Length);
			Debug.LogException(ex);
		}
	}

	/// <summary>
	/// Picks the reader from the key's GetKeyType(). A type with no reader is logged and returns
	/// int 0.
	/// </summary>
	private object ObjectFromBits(BitArray arr, int pos, LocalDataKeys key)
	{
		if (key.GetKeyType() == typeof(int))
		{
			return IntFromBits(arr, pos);
		}
		if (key.GetKeyType() == typeof(bool))
		{
			return BoolFromBit(arr, pos);
		}
		if (key.GetKeyType() == typeof(long))
		{
			return LongFromBits(arr, pos);
		}
		if (key.GetKeyType() == typeof(float))
		{
			return FloatFromBits(arr, pos);
		}
		if (key.GetKeyType() == typeof(short))
		{
			return ShortFromBits(arr, pos);
		}
		if (key.GetKeyType() == typeof(double))
		{
			return DoubleFromBits(arr, pos);
		}

		Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to get local data object at position {0}.", pos);
		return 0;
	}

	#region Getters BitArray
	private static bool BoolFromBit(BitArray bits, int position = 0)
	{
		return bits[position];
	}

	private static double DoubleFromBits(BitArray bits, int position = 0)
	{
		double result = 0;

		int length = 8;

		var bytes = new byte[length];
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < 8; ++j)
			{
				// Rebuilds each byte from its bits, lowest bit first, which is the order
				// BitArray(byte[]) uses; eight bytes then go to BitConverter.
				bytes[i] |= (byte)(bits[position + i * 8 + j] ? 1 << j : 0);
			}
		}

		result = BitConverter.ToDouble(bytes, 0);

		return result;
	}

	private static float FloatFromBits(BitArray bits, int position = 0)
	{
		float result = 0;

		int length = 4;

		var bytes = new byte[length];
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < 8; ++j)
			{
				bytes[i] |= (byte)(bits[position + i * 8 + j] ? 1 << j : 0);
			}
		}

		result = BitConverter.ToSingle(bytes, 0);

		return result;
	}

	private static int IntFromBits(BitArray bits, int position = 0)
	{
		int result = 0;
		int max = sizeof(int) * 8;

		for (int i = 0; i < max; ++i)
		{
			// Bit i becomes 1 << i, so bits 0 and 2 set give 5. The & 0x1F keeps the shift in
			// 0..31.
			result |= bits[position + i] ? 1 << (i & 0x1F) : 0;
		}

		return result;
	}

	private static short ShortFromBits(BitArray bits, int position = 0)
	{
		short result = 0;
		int max = sizeof(short) * 8;

		for (int i = 0; i < max; ++i)
		{
			// Reads 16 bits; the result is cast back to short after each OR.
			result |= (short)(bits[position + i] ? 1 << i : 0);
		}

		return result;
	}

	private static long LongFromBits(BitArray bits, int position = 0)
	{
		ulong result = 0;
		int max = sizeof(long) * 8;

		for (int i = 0; i < max; ++i)
		{
			// Builds the value as ulong, so 1UL << i reaches bit 63; the cast back to long keeps
			// the bit pattern.
			result |= bits[position + i] ? 1UL << i : 0UL;
		}

		return (long)result;
	}
	#endregion
	#region Setters BitArray
	private static BitArray AppendValue(BitArray dest, object value)
	{
		if (value is double)
		{
			// Each branch turns the value into bytes with BitConverter, so the bits come out in
			// the same byte order that the readers use.
			return AppendArray(dest, new BitArray(BitConverter.GetBytes((double)value)));
		}
		if (value is float)
		{
			return AppendArray(dest, new BitArray(BitConverter.GetBytes((float)value)));
		}
		if (value is short)
		{
			return AppendArray(dest, new BitArray(BitConverter.GetBytes((short)value)));
		}
		if (value is int)
		{
			return AppendArray(dest, new BitArray(BitConverter.GetBytes((int)value)));
		}
		if (value is long)
		{
			return AppendArray(dest, new BitArray(BitConverter.GetBytes((long)value)));
		}
		if (value is bool)
		{
			// A bool takes a single bit.
			return AppendArray(dest, new BitArray(new bool[] { (bool)value }));
		}

		// An unsupported type adds no bits, which moves every later field.
		Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to append {0} to local data.", value);

		return dest;
	}

	private static BitArray AppendArray(BitArray dest, BitArray arr)
	{
		// Copies dest, grows the copy and writes arr after the old end; dest itself is left as it
		// was.
		var temp = new BitArray(dest);
		int destLength = temp.Length;
		int arrLength = arr.Length;
		temp.Length += arr.Length;
		for (int i = destLength; i < destLength + arrLength; ++i)
		{
			temp[i] = arr[i - destLength];
		}

		return temp;
	}

	private static BitArray AppendEmpty(BitArray dest, int length)
	{
		// Pads with false bits, which read back as 0 or false.
		return AppendArray(dest, new BitArray(length, false));
	}
	#endregion
	#endregion
	#endregion
	#region Methods
	#region Getters
	/// <summary>
	/// Each getter unboxes with a direct cast, so the stored value must have exactly that type. The
	/// default is used only when the key has no value.
	/// </summary>
	public static int IntForKey(LocalDataKeys key, int defaultValue = 0)
	{
		object value;
		if (Instance.innerData.TryGetValue(key, out value))
		{
			return (int)value;
		}
		return defaultValue;
	}

	public static short ShortForKey(LocalDataKeys key, short defaultValue = 0)
	{
		object value;
		if (Instance.innerData.TryGetValue(key, out value))
		{
			return (short)value;
		}
		return defaultValue;
	}

	public static bool BoolForKey(LocalDataKeys key, bool defaultValue = false)
	{
		object value;
		if (Instance.innerData.TryGetValue(key, out value))
		{
			return (bool)value;
		}
		return defaultValue;
	}

	public static long LongForKey(LocalDataKeys key, long defaultValue = 0)
	{
		object value;
		if (Instance.innerData.TryGetValue(key, out value))
		{
			return (long)value;
		}
		return defaultValue;
	}

	/// <summary>
	/// Same name as the long getter. The compiler picks among these overloads by the type of
	/// defaultValue.
	/// </summary>
	public static float LongForKey(LocalDataKeys key, float defaultValue = 0)
	{
		object value;
		if (Instance.innerData.TryGetValue(key, out value))
		{
			return (float)value;
		}
		return defaultValue;
	}

	public static double LongForKey(LocalDataKeys key, double defaultValue = 0)
	{
		object value;
		if (Instance.innerData.TryGetValue(key, out value))
		{
			return (double)value;
		}
		return defaultValue;
	}
	#endregion
	#region Setters

	public static void AddValueForKey(LocalDataKeys key, object data)
	{
		// Overwrites any earlier value for the key and saves everything at once.
		Instance.innerData[key] = data;
		SaveToDisk();
	}
	#endregion

	#region Save/Restore
	public static void SaveToDisk()
	{
		var bits = Instance.ToBitArray();
		PlayerPrefsX.SetBitArray("LocalData", bits);
	} 

	private static void LoadFromDisk()
	{
		try
		{
			var bits = PlayerPrefsX.GetBitArray("LocalData");
			// Stored data is always resized to the current total width first: shorter data gets
			// false bits at the end, longer data is cut.
			bits = Migrate(bits, GetTotalLength());

			Instance.FromBitArray(bits);
		}
		catch (Exception ex)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to load local data from properties.");
			Debug.LogException(ex);
		}
	} 

	private static BitArray Migrate(BitArray arr, int requiredLength)
	{
		var newArray = new BitArray(arr);
		// Setting BitArray.Length cuts off extra bits or adds false bits.
		newArray.Length = requiredLength;
		return newArray;
	}

	private static int GetTotalLength()
	{
		int total = 0;
		foreach (var pair in Instance.sizes)
		{
			total += pair.Value;
		}
		return total;
	}
	#endregion
	#endregion
}
