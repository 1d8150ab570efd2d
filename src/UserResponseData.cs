/*
 * Moves the player's account record between a typed object and a byte-keyed dictionary in both
 * directions. Serialize writes every property, while Deserialize requires most of them and treats
 * three as optional.
 */
using System.Collections.Generic;

public class UserResponseData
{
	public long Id { get; set; }
	public string PartyName { get; set; }
	public int LevelProgress { get; set; }
	public int Reputation { get; set; }
	public int Teeth { get; set; }
	public int Gold { get; set; }
	public int Crystal { get; set; }
	public int HealthPotionCount { get; set; }
	public int ManaPotionCount { get; set; }
	public long Promotions { get; set; }
	public long DailyPromotions { get; set; }
	public long LocalQuests { get; set; }
	public int TowerInfo { get; set; }
	public byte[] DungeonInfo { get; set; }
	public long HeroId { get; set; }
	public byte MagicBoxCount { get; set; }
	public bool IsSyncClientLog { get; set; }

	public Dictionary<byte, object> Serialize()
	{
		var dict = new Dictionary<byte, object>();
		dict[(byte)PX.UserID] = Id;
		dict[(byte)PX.PartyName] = PartyName;
		dict[(byte)PX.LevelProgress] = LevelProgress;
		dict[(byte)PX.Reputation] = Reputation;
		dict[(byte)PX.Gold] = Gold;
		dict[(byte)PX.Crystal] = Crystal;
		dict[(byte)PX.HealthPotionCount] = HealthPotionCount;
		dict[(byte)PX.ManaPotionCount] = ManaPotionCount;
		dict[(byte)PX.Promotions] = Promotions;
		dict[(byte)PX.LocalQuests] = LocalQuests;
		dict[(byte)PX.HeroID] = HeroId;
		dict[(byte)PX.TowerInfo] = TowerInfo;
		dict[(byte)PX.MagicBoxCount] = MagicBoxCount;

		dict[(byte)PX.IsSyncClientLog] = IsSyncClientLog;
		// Teeth, DailyPromotions and DungeonInfo are written every time, although Deserialize
		// accepts replies without them.
		dict[(byte)PX.Teeth] = Teeth;
		dict[(byte)PX.DailyPromotions] = DailyPromotions;
		dict[(byte)PX.DungeonInfo] = DungeonInfo;

		return dict;
	}

	public static UserResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		// Every key in this initializer is required. A missing key throws KeyNotFoundException,
		// and a value boxed as another type, such as an int where a long is expected, throws
		// InvalidCastException.
		UserResponseData result = new UserResponseData()
		{
			Id = (long)dict[(byte)PX.UserID],
			PartyName = (string)dict[(byte)PX.PartyName],
			LevelProgress = (int)dict[(byte)PX.LevelProgress],
			Reputation = (int)dict[(byte)PX.Reputation],
			Gold = (int)dict[(byte)PX.Gold],
			Crystal = (int)dict[(byte)PX.Crystal],
			HealthPotionCount = (int)dict[(byte)PX.HealthPotionCount],
			ManaPotionCount = (int)dict[(byte)PX.ManaPotionCount],
			Promotions = (long)dict[(byte)PX.Promotions],
			LocalQuests = (long)dict[(byte)PX.LocalQuests],
			HeroId = (long)dict[(byte)PX.HeroID],
			TowerInfo = (int)dict[(byte)PX.TowerInfo],
			MagicBoxCount = (byte)dict[(byte)PX.MagicBoxCount],
			IsSyncClientLog = (bool)dict[(byte)PX.IsSyncClientLog],
		};

		// Absent optional keys keep the defaults: 0 for Teeth and DailyPromotions, and null for
		// DungeonInfo.
		object obj;
		if (dict.TryGetValue((byte)PX.Teeth, out obj))
		{
			result.Teeth = (int)obj;
		}
		if (dict.TryGetValue((byte)PX.DailyPromotions, out obj))
		{
			result.DailyPromotions = (long)obj;
		}
		if (dict.TryGetValue((byte)PX.DungeonInfo, out obj))
		{
			result.DungeonInfo = (byte[])obj;
		}

		return result;
	}
}
