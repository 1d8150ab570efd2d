/*
 * Keeps a record of typed values for each StorageKey in memory and mirrors every record to
 * PlayerPrefs as a Base64 string. The static Storage constructor runs Initialize once, which
 * creates a StoragePersistence and loads each key that has a saved string, decoding it with
 * ByteParser against that key's data description. Update parses raw server byte arrays keyed by
 * short, replaces the matching records and then rewrites all records to PlayerPrefs. Removal
 * clears both the in-memory record and its PlayerPrefs key, while GetObject and SetObject check a
 * field's declared type before touching it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

public class Storage : Epic.DataCommon.Storage
{
	/// <summary>
	/// Makes Initialize run only once, so calling it again after the static constructor does
	/// nothing.
	/// </summary>
	private static bool initialized;

	/// <summary>
	/// PlayerPrefs version (index number) is never reset.
	/// Instead the key/values are update and the versions should not be removed.
	/// </summary>
	public static int Version
	{
		get { return PlayerPrefs.GetInt("StorageVersion"); }
		set { PlayerPrefs.SetInt("StorageVersion", value); }
	}

	static Storage()
	{
		Initialize();
	}

	public static void Initialize()
	{
		if (initialized) return;

		// Seeds the version only when it is absent, so a saved version is kept.
		if (!PlayerPrefs.HasKey("StorageVersion"))
		{
			PlayerPrefs.SetInt("StorageVersion", 0);
		}

		// Update and both Remove methods cast this inherited field to StoragePersistence, so it
		// must hold that type.
		persistence = new StoragePersistence();
		((StoragePersistence)persistence).LoadWithPlayerPref();

		initialized = true;
	}

	public static void Update(Dictionary<short, byte[]> dataList)
	{
		((StoragePersistence) persistence).Update(dataList);
	}

	public static void RemoveAllKeys()
	{
		// Goes over every enum value, so each known key is dropped from memory and from
		// PlayerPrefs.
		foreach (StorageKey key in Enum.GetValues(typeof (StorageKey)))
		{
			((StoragePersistence) persistence).Remove(key);
		}
	}

	public static void Remove(List<short> dataList)
	{
		// A null list is ignored, and each short is cast straight to a StorageKey.
		if (dataList == null) return;
		foreach (short s in dataList)
		{
			((StoragePersistence) persistence).Remove((StorageKey) s);
		}
	}
}

public class StoragePersistence : IStoragePersistence
{
	/// <summary>
	/// Each array holds a key's field values in the order of Storage.GetDataDescription(key).
	/// </summary>
	public Dictionary<StorageKey, object[]> data = new Dictionary<StorageKey, object[]>();

	public ChestStorageItem ChestItem(StorageKey key)
	{
		object[] value;
		// When the key is absent, TryGetValue leaves value null and the item is built over a null
		// array.
		data.TryGetValue(key, out value);
		return new ChestStorageItem(key, value);
	}

	public CrystalShopStorageItem CrystalShopItem(StorageKey key)
	{
		object[] value;
		data.TryGetValue(key, out value);
		return new CrystalShopStorageItem(key, value);
	}

	public ResourcesShopStorageItem ResourcesShopItem(StorageKey key)
	{
		object[] value;
		data.TryGetValue(key, out value);
		return new ResourcesShopStorageItem(key, value);
	}

	public DungeonConstStorageItem DungeonConstItem(StorageKey key)
	{
		object[] value;
		data.TryGetValue(key, out value);
		return new DungeonConstStorageItem(key, value);
	}

	public MysteryChestStorageItem MysteryChestItem(StorageKey key)
	{
		object[] value;
		data.TryGetValue(key, out value);
		return new MysteryChestStorageItem(key, value);
	}

	public object GetObject(StorageKey key, int index, DataType type)
	{
		// A type mismatch is logged and returns null before any lookup, and an index past the
		// stored array's end also returns null.
		if (Storage.GetDataDescription(key)[index] != type)
		{
			Log.e("Failed get storage type of {0} to {1}", Storage.GetDataDescription(key)[index], type);
			return null;
		}
		object[] array;
		if (!data.TryGetValue(key, out array))
		{
			Log.e("Failed get storage type of {0} to {1}", Storage.GetDataDescription(key)[index], type);
			return null;
		}
		if (array.Length > index)
			return array[index];
		return null;
	}

	public void SetObject(StorageKey keys, int index, object value, DataType type)
	{
		if (Storage.GetDataDescription(keys)[index] != type)
		{
			Log.e("Failed get storage type of {0} to {1}", Storage.GetDataDescription(keys)[index], type);
			return;
		}

		// SetObject only changes memory; the value reaches PlayerPrefs on the next
		// SaveToPlayerPref.
		CreateDataKeyIfNeed(keys);

		data[keys][index] = value;
	}

	public void LoadWithPlayerPref()
	{
		foreach (StorageKey key in Enum.GetValues(typeof (StorageKey)))
		{
			// The PlayerPrefs key is the enum name, and its value is Base64 of the ByteParser
			// bytes.
			if (PlayerPrefs.HasKey(key.ToString()))
			{
				object[] val = ByteParser.ToObjects(
					Storage.GetDataDescription(key),
					Convert.FromBase64String(PlayerPrefs.GetString(key.ToString()))
					);

				if (data.ContainsKey(key))
				{
					data[key] = val;
				}
				else
				{
					data.Add(key, val);
				}
			}
		}
	}

	public void SaveToPlayerPref()
	{
		foreach (var pair in data)
		{
			// Writes every record, including those changed only through SetObject.
			PlayerPrefs.SetString(pair.Key.ToString(),
			                      Convert.ToBase64String(
				                      ByteParser.ToByteArray(Storage.GetDataDescription(pair.Key), pair.Value)
				                      ));
		}
	}

	public void Update(Dictionary<short, byte[]> dataList)
	{
		if (dataList == null) return;
		foreach (var pair in dataList)
		{
			var key = (StorageKey) pair.Key;
			object[] val = ByteParser.ToObjects(
				Storage.GetDataDescription(key),
				pair.Value
				);

			if (data.ContainsKey(key))
			{
				data[key] = val;
			}
			else
			{
				data.Add(key, val);
			}
		}
		// Persists all records after the batch, not only the ones that were just updated.
		SaveToPlayerPref();
	}

	public void Remove(StorageKey key)
	{
		data.Remove(key);
		PlayerPrefs.DeleteKey(key.ToString());
	}

	private void CreateDataKeyIfNeed(StorageKey keys)
	{
		// Covers both a missing key and a key mapped to a null array by giving it an array sized
		// to the description's field count.
		if (!data.ContainsKey(keys))
			data.Add(keys, new object[Storage.GetDataDescription(keys).Count]);
		if (data[keys] == null)
			data[keys] = new object[Storage.GetDataDescription(keys).Count];
	}
}
