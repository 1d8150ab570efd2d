/*
 * Unpacks a storage sync reply into changed entries, a version number and deleted keys. Every part
 * is optional, and a missing part leaves its property null or zero.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Обертка для данных хранилища
/// </summary>
public class StorageResponseData
{
	/// <summary>
	/// Коллекция обновленных данных
	/// </summary>
	public Dictionary<short, byte[]> Update { get; set; }

	/// <summary>
	/// Номер версии
	/// </summary>
	public int Version { get; set; }

	/// <summary>
	/// Коллекция ключей удаленных данных
	/// </summary>
	public List<short> Delete { get; set; }

	public static StorageResponseData Deserialize(Dictionary<byte, object> dictionary)
	{
		if (dictionary != null)
		{
			var result = new StorageResponseData();

			object tmp;
			if (dictionary.TryGetValue((byte)PX.StorageUpdate, out tmp))
			{
				// Each value must be a byte[]. A payload that is not a short-keyed dictionary is
				// logged, and Update stays null.
				var storageItems = tmp as Dictionary<short, object>;
				if (storageItems != null)
				{
					result.Update = new Dictionary<short, byte[]>(storageItems.Count);
					foreach (var data in storageItems)
						result.Update.Add(data.Key, (byte[])data.Value);
				}
				else
					Log.e("StorageResponseData.Update Could not be Deserialize");
			}

			if (dictionary.TryGetValue((byte)PX.StorageVersion, out tmp))
				result.Version = (int)tmp;

			if (dictionary.TryGetValue((byte)PX.StorageDelete, out tmp))
			{
				// Each element is unboxed as short, so keys sent as another integer type throw
				// InvalidCastException.
				var deleteItems = tmp as ArrayList;
				if (deleteItems != null)
				{
					result.Delete = new List<short>();
					foreach (var key in deleteItems)
						result.Delete.Add((short)key);
				}
				else
					Log.e("StorageResponseData.Delete Could not be Deserialize");
			}

			return result;
		}
		else
			Log.e("Dictionary could not be Deserialize to StorageData");

		return null;
	}

	/// <summary>
	/// Accepts any object. A non-dictionary, including null, is logged and yields null, as the
	/// typed overload does for a null dictionary.
	/// </summary>
	public static StorageResponseData Deserialize(object value)
	{
		if (value is Dictionary<byte, object>)
			return Deserialize(value as Dictionary<byte, object>);

		Log.e("Object could not be Deserialize to StorageData");

		return null;
	}
}
