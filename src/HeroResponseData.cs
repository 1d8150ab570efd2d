/*
 * Converts heroes between the server's byte-keyed dictionaries and a typed object. Deserialize
 * reads a received hero, and Serialize builds the outgoing form from local HeroData.
 */
using System;
using System.Collections.Generic;

public class HeroResponseData
{
	public long Id { get; set; }
	public long UserId { get; set; }
	public string PartyName { get; set; }
	public byte Type { get; set; }
	public int Experience { get; set; }
	public long[] Party { get; set; }
	public long Skills { get; set; }
	public List<ItemResponseData> Inventory { get; set; }

	public static HeroResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		HeroResponseData result = new HeroResponseData();

		result.Id = (long)dict[(byte)PX.HeroID];
		result.UserId = (long)dict[(byte)PX.UserID];
		result.PartyName = (string)dict[(byte)PX.PartyName];
		result.Type = (byte)dict[(byte)PX.HeroType];
		result.Experience = (int)dict[(byte)PX.Exp];

		object obj;
		// The party array is optional; without it Party stays null, which ToString handles.
		if (dict.TryGetValue((byte)PX.HeroPartyArray, out obj))
		{
			result.Party = (long[])obj; 
		}
		result.Skills = (long)dict[(byte)PX.HeroSkills];
		result.Inventory = ItemResponseData.DeserializeMany(dict[(byte)PX.HeroInventory]);

		return result;
	}

	public static Dictionary<byte, object> Serialize(HeroData data)
	{
		var dict = new Dictionary<byte, object>();

		dict[(byte)PX.HeroID] = data.Id;
		dict[(byte)PX.UserID] = data.AccountId;
		dict[(byte)PX.PartyName] = data.AccountName;
		dict[(byte)PX.HeroType] = (byte)data.Type;
		dict[(byte)PX.Exp] = data.Exp;
		// SerializeMany keeps only equipped items, so unequipped inventory is not sent.
		dict[(byte)PX.HeroInventory] = ItemResponseData.SerializeMany(data.HeroInventory.Items).ToArray();
		// Skills and the party are always sent as zero and an empty array; they are not taken from
		// data.
		dict[(byte)PX.HeroSkills] = 0L;
		dict[(byte)PX.HeroPartyArray] = new long[]{};

		return dict;
	}

	public override string ToString()
	{
		// For ids 5 and 9 this builds "[5,9,]", keeping the trailing comma; a null party gives
		// "[]".
		string strParty = "[";
		if (Party != null)
		{
			for (int i = 0; i < Party.Length; i++)
			{
				strParty += Party[i] + ",";
			}
		}
		strParty += "]";

		return string.Format("Hero: Id={0}, userId={1}, partyName={2}, party={3}, type={4}, exp={5}, skills={6}", Id, UserId, PartyName, strParty, Type, Experience, Skills);
	}
}
