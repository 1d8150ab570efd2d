/*
 * Turns server replies about a player's standing in a game event into typed objects. Deserialize
 * casts a byte-keyed dictionary field by field. DeserializeMany first normalizes the received
 * collection through the base class helper, then deserializes each element in order.
 */
using System.Collections.Generic;

public class GameEventInfoResponseData : AbstractResponseData
{
	public long GameEventId { get; private set; }
	public long UserId { get; private set; }
	public int MaxLevel { get; private set; }
	public string PartyName { get; private set; }
	public int Position { get; private set; }
	public int EventValue { get; private set; }

	public static GameEventInfoResponseData Deserialize(object value)
	{
		// Every key is required and has no default. A missing key throws KeyNotFoundException, and
		// a value boxed as another type throws InvalidCastException.
		var dict = (Dictionary<byte, object>)value;

		return new GameEventInfoResponseData()
		{
			GameEventId = (long)dict[(byte)PX.GameEventID],
			UserId = (long)dict[(byte)PX.UserID],
			MaxLevel = (int)dict[(byte)PX.Level],
			PartyName = (string)dict[(byte)PX.PartyName],
			Position = (int)dict[(byte)PX.GameEvent0Position],
			EventValue = (int)dict[(byte)PX.GameEvent0Value],
		};
	}

	public static List<GameEventInfoResponseData> DeserializeMany(object value)
	{
		var list = AbstractResponseData.ProcessReceivedItems(value);
		List<GameEventInfoResponseData> result = new List<GameEventInfoResponseData>();
		foreach (var item in list)
		{
			result.Add(Deserialize(item));
		}
		return result;
	}

	public override string ToString()
	{
		return string.Format("GameEventInfo: gameEventId={0}, userId={1}, maxLevel={2}, partyName={3}, position={4}, eventValue={5}", GameEventId, UserId, MaxLevel, PartyName, Position, EventValue);
	}
}
