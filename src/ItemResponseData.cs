/*
 * Moves single inventory items between byte-keyed dictionaries and typed objects in both
 * directions, and converts whole lists. Incoming lists pass through ProcessReceivedItems, which
 * accepts an ArrayList or an object array, before each element is deserialized. Outgoing lists are
 * built directly from InvGameItem instances.
 */
using System.Collections;
using System.Collections.Generic;

public class ItemResponseData
{
	public ItemResponseData()
	{
	}

	public ItemResponseData(InvGameItem item)
	{
		Id = item.uid;
		TypeId = item.baseItemID;
		Slot = (byte)item.slot;
		Level = item.ItemLevelOrCount;
	}

	public long Id { get; set; }
	public int TypeId { get; set; }
	public byte Slot { get; set; }
	public int Level { get; set; }

	public Dictionary<byte, object> Serialize()
	{
		var result = new Dictionary<byte, object>();
		result[(byte)PX.ItemId] = Id;
		result[(byte)PX.ItemType] = TypeId;
		result[(byte)PX.Slot] = Slot;
		result[(byte)PX.Level] = Level;
		return result;
	}

	public static ItemResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		return new ItemResponseData()
		{
			Id = (long)dict[(byte)PX.ItemId],
			TypeId = (int)dict[(byte)PX.ItemType],
			Slot = (byte)dict[(byte)PX.Slot],
			Level = (int)dict[(byte)PX.Level]
		};
	}

	public static List<ItemResponseData> DeserializeMany(object value)
	{
		var list = ProcessReceivedItems(value);

		List<ItemResponseData> result = new List<ItemResponseData>();
		foreach (var item in list)
		{
			result.Add(ItemResponseData.Deserialize(item));
		}
		return result;
	}

	public static List<InvGameItem> DeserializeToGameItems(object value)
	{
		// Unlike DeserializeMany, a null value yields an empty list here instead of reaching
		// value.GetType() in ProcessReceivedItems.
		if (value == null)
		{
			return new List<InvGameItem>();
		}
		var list = ProcessReceivedItems(value);

		List<InvGameItem> result = new List<InvGameItem>();
		foreach (var item in list)
		{
			result.Add(new InvGameItem(ItemResponseData.Deserialize(item)));
		}
		return result;
	}

	private static ArrayList ProcessReceivedItems(object value)
	{
		if (value is ArrayList)
		{
			return (ArrayList)value;
		}
		else if (value.GetType().IsArray)
		{
			// Only a reference-type array can be cast to object[]; an array of value types such as
			// long[] throws InvalidCastException.
			return new ArrayList((object[])value);
		}

		// Any other type is logged and treated as an empty list, so the caller gets no items
		// rather than an exception.
		Log.e("Incorrect game item list: " + value.GetType());
		return new ArrayList();
	}

	public static ArrayList SerializeMany(List<InvGameItem> items)
	{
		var list = new ArrayList();
		foreach (var item in items)
		{
			// Unequipped items are skipped, so the result holds equipped items only.
			if (item.Equiped == false) continue;
			var serialized = new Dictionary<byte, object>();
			serialized[(byte)PX.ItemId] = item.uid;
			serialized[(byte)PX.ItemType] = item.baseItemID;
			serialized[(byte)PX.Slot] = (byte)item.slot;
			serialized[(byte)PX.Level] = item.ItemLevelOrCount;
			list.Add(serialized);
		}
		return list;
	}

	public override string ToString()
	{
		return string.Format("Item: id={0}, level={1}, slot={2}, type={3}", Id, Level, Slot, TypeId);
	}
}
