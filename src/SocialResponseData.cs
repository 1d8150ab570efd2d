/*
 * Reads a player's social id, and whether the social bonus was already received, from a byte-keyed
 * dictionary. Both keys are required.
 */
using System.Collections.Generic;

public class SocialResponseData
{
	public SocialResponseData()
	{
	}
	
	public string SocialId { get; set; }

	public bool IsBonusReceived { get; set; }

	public static SocialResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		return new SocialResponseData()
		{
			SocialId = (string)dict[(byte)PX.SocialID],
			IsBonusReceived = (bool)dict[(byte)PX.SocialBonusReceived],
		};
	}

	public override string ToString()
	{
		return string.Format("GameEvent: SocialId={0}, WasConnected={1}", SocialId, IsBonusReceived);
	}
}
