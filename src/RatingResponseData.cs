/*
 * Reads one rating entry from a byte-keyed dictionary: the player id, name, rating type and value.
 * Each key is required, and a missing one throws.
 */
using System.Collections.Generic;
using Epic.DataCommon.Helpers;

public class RatingResponseData
{
	public RatingResponseData()
	{
	}
	
	public long UserId { get; set; }
	public string PartyName { get; set; }
	public byte RatingType { get; set; }
	public int Value { get; set; }

	public static RatingResponseData Deserialize(Dictionary<byte, object> dict)
	{
		return new RatingResponseData()
		{
			UserId = (long)dict[(byte)PX.UserID],
			PartyName = (string)dict[(byte)PX.PartyName],
			RatingType = (byte)dict[(byte)PX.Rating],
			Value = (int)dict[(byte)PX.RatingValue],
		};
	}
}
