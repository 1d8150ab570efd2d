/*
 * Turns one received quest dictionary into a typed object, with every field required except the
 * hero type.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class QuestResponseData
{
	public QuestResponseData()
	{
	}
	
	public long Id { get; set; }
	public byte QuestType { get; set; }
	public int Available { get; set; }
	public int TextId { get; set; }
	public int RewardLevel { get; set; }
	public byte[] Data { get; set; }
	public byte NPCType { get; set; }
    public byte ForHero { get; set; }

	public static QuestResponseData Deserialize(Dictionary<byte, object> dict)
	{
		// ForHero is the only optional field and falls back to a fixed value when its key is
		// absent.
		object obj;
		return new QuestResponseData()
		{
			Id = (long)dict[(byte)PX.QuestID],
			QuestType = (byte)dict[(byte)PX.Type],
			Available = (int)dict[(byte)PX.QuestList],
			TextId = (int)dict[(byte)PX.Text],
			RewardLevel = (int)dict[(byte)PX.QuestRewardLevel],
			Data = (byte[])dict[(byte)PX.Data],
			NPCType = (byte)dict[(byte)PX.NPCType],
            ForHero = dict.TryGetValue(104, out obj) ? (byte)obj : (byte)4,
		};
	}

	public override string ToString()
	{
		// Casts the stored bytes back to their enums to get readable names. Data must not be null
		// here, or Data.Length throws.
		return string.Format("Quest {0} of type {1} from {4} for {6} hero with data length: {2}, text id: {5}, available {3}.", 
			Id, (QuestType)QuestType, Data.Length, Available, (NpcType)NPCType, TextId, (HeroType)ForHero);
	}
}
