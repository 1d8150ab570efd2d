/*
 * Builds a hero profile from one byte-keyed server dictionary, parsing the inventory as a nested
 * item list. Every field is required except the level.
 */
using System.Collections.Generic;

public class HeroProfileResponse
{
	public long UserId { get; private set; }
	public long HeroId { get; private set; }
	public int Experience { get; private set; }
	public byte HeroType { get; private set; }
	public string PartyName { get; private set; }
	public long Skills { get; private set; }
	public List<ItemResponseData> Inventory { get; private set; }
	public byte RelationType { get; private set; }
	public bool Online { get; private set; }
	public int LevelProgress { get; private set; }
	public int MaxHeroLevel { get; private set; }
	public int Reputation { get; set; }
	public int BossesKill { get; private set; }
	public int MobsKill { get; private set; }
	public int Rank { get; private set; }
	public int FriendsCount { get; private set; }

	public static HeroProfileResponse Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;
		// Holds the optional level value for the TryGetValue in the initializer.
		object obj;
	
		// Every key except Level must be present and boxed as the exact type, or the cast throws.
		// A missing Level defaults MaxHeroLevel to 1. RelationType is read from the Value key, the
		// same key RelationResponseData uses for its relation type.
		return new HeroProfileResponse()
		{
			HeroId = (long)dict[(byte)PX.HeroID],
			UserId = (long)dict[(byte)PX.UserID],
			PartyName = (string)dict[(byte)PX.PartyName],
			HeroType = (byte)dict[(byte)PX.HeroType],
			Experience = (int)dict[(byte)PX.Exp],
			BossesKill = (int)dict[(byte)PX.BossesKill],
			MobsKill = (int)dict[(byte)PX.MobsKill],
			Rank = (int)dict[(byte)PX.Rank],
			FriendsCount = (int)dict[(byte)PX.Friends],
			RelationType = (byte)dict[(byte)PX.Value],
			Online = (bool)dict[(byte)PX.Online],
			LevelProgress = (int)dict[(byte)PX.LevelProgress],
			Reputation = (int)dict[(byte)PX.Reputation],
			Skills = (long)dict[(byte)PX.HeroSkills],
			MaxHeroLevel = dict.TryGetValue((byte)PX.Level, out obj) ? (int)obj : 1,
			Inventory = ItemResponseData.DeserializeMany(dict[(byte)PX.HeroInventory])
		};

	}

	public override string ToString()
	{
		// Logs only identity, experience, skills and reputation; the other fields are omitted.
		return string.Format("Hero: Id={0}, userId={1}, partyName={2}, exp={3}, skills={4}, reputation={5}", HeroId, UserId, PartyName, Experience, Skills, Reputation);
	}
}
