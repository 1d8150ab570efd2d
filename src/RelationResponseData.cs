/*
 * Converts a relation with another player between a typed object and a byte-keyed dictionary in
 * both directions. The social id is the only optional field.
 */
using System.Collections.Generic;

public class RelationResponseData
{
	public RelationResponseData()
	{
	}
	
	public long UserId { get; set; }
	public byte RelationType { get; set; }
	public string UserName { get; set; }
	public bool Online { get; set; }
	public string SocialId { get; set; }

	public Dictionary<byte, object> Serialize()
	{
		var result = new Dictionary<byte, object>();
		result[(byte)PX.UserID] = UserId;
		result[(byte)PX.PartyName] = UserName;
		// The relation type is stored under the Value key, as it is in HeroProfileResponse.
		result[(byte)PX.Value] = RelationType;
		result[(byte)PX.Online] = Online;

		// The social id key is written only when it has text, which matches Deserialize leaving
		// SocialId null when the key is missing.
		if (!string.IsNullOrEmpty(SocialId))
		{
			result[(byte)PX.SocialID] = SocialId;
		}

		return result;
	}

	public static RelationResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		RelationResponseData result = new RelationResponseData()
		{
			UserId = (long)dict[(byte)PX.UserID],
			UserName = (string)dict[(byte)PX.PartyName],
			RelationType = (byte)dict[(byte)PX.Value],
			Online = (bool)dict[(byte)PX.Online],
			SocialId = dict.ContainsKey((byte)PX.SocialID) ? (string)dict[(byte)PX.SocialID] : null,
		};

		return result;
	}

	public override string ToString()
	{
		return string.Format("Relation response Id={0}; name={1}; type={2}; online={3}; socialId={4}", UserId, UserName, RelationType, Online, SocialId);
	}
}
