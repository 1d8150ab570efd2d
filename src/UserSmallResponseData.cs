/*
 * Carries a player's name, highest hero level and a hero type, and converts them to and from a
 * byte-keyed dictionary. All three keys are required on read.
 */
using System.Collections.Generic;

public class UserSmallResponseData
{
	public string PartyName { get; set; }
	public int MaxHeroLevel { get; set; }
	public byte MaxHeroType { get; set; }

	public Dictionary<byte, object> Serialize()
	{
		var dict = new Dictionary<byte, object>();
		dict[(byte)PX.PartyName] = PartyName;
		dict[(byte)PX.Level] = MaxHeroLevel;
		dict[(byte)PX.HeroType] = MaxHeroType;

		return dict;
	}

	public static UserSmallResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		UserSmallResponseData result = new UserSmallResponseData()
		{
			PartyName = (string)dict[(byte)PX.PartyName],
			MaxHeroLevel = (int)dict[(byte)PX.Level],
			MaxHeroType = (byte)dict[(byte)PX.HeroType],
		};

		return result;
	}
}
