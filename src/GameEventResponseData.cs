/*
 * Wraps one game event sent by the server. Deserialize reads its id, type, start and end times,
 * and an optional JSON payload. The computed properties compare those times with Util.Now and look
 * up the event type's helper for its level requirement, and build a localized title from the type
 * name. DeserializeMany applies the same parsing to each element of a received collection.
 */
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Helpers.GameEventHelpers;
using Epic.DataCommon.Types;

public class GameEventResponseData : AbstractResponseData
{
	public long Id { get; set; }
	public GameEventType GameEventType { get; set; }
	public int Created { get; set; }
	public int Finished { get; set; }
	public GameEventInfoData Data { get; set; }

	/// <summary>
	/// Событие уже началось и ещё не закончилось.
	/// </summary>
	public bool IsActive
	{
		get
		{
			// The comparison is strictly after Created, so at the exact start time the event is
			// not yet active.
			return Util.Now > Created && !IsEnded;
		}
	}

	/// <summary>
	/// Событие уже закончилось.
	/// </summary>
	public bool IsEnded
	{
		get
		{
			// When Finished equals Now the event is not yet ended, so it is still active at that
			// moment.
			return Finished < Util.Now;
		}
	}

	/// <summary>
	/// Минимальный уровень для участия в событии.
	/// </summary>
	public int RequiredLevel
	{
		get
		{
			return HelperLibrary.GetInstance(GameEventType).RequiredLevel;
		}
	}

	public string Title
	{
		get
		{
			return Language.Get("Events.EventTitle." + GameEventType.ToString(), "Screens");
		}
	}

	public static GameEventResponseData Deserialize(object value)
	{
		var dict = (Dictionary<byte, object>)value;

		var result = new GameEventResponseData();
		result.Id = (long)dict[(byte)PX.GameEventID];
		result.GameEventType = (GameEventType)(byte)dict[(byte)PX.GameEventType];
		result.Created = (int)dict[(byte)PX.GameEventBirthday];
		result.Finished = (int)dict[(byte)PX.GameEventExpire];

		// Data stays null when the key is absent or the string is empty, so callers must check it
		// before use.
		if (dict.ContainsKey((byte)PX.JSON))
		{
			var str = (string)dict[(byte)PX.JSON];
			if (!string.IsNullOrEmpty(str)) result.Data = new GameEventInfoData(str);
		}

		return result;
	}

	public static List<GameEventResponseData> DeserializeMany(object value)
	{
		var list = AbstractResponseData.ProcessReceivedItems(value);
		List<GameEventResponseData> result = new List<GameEventResponseData>();
		foreach (var item in list)
		{
			result.Add(Deserialize(item));
		}
		return result;
	}

	public override string ToString()
	{
		return string.Format("GameEvent: Id={0}, GameEventType={1}, Created={2}, Finished={3}", Id, GameEventType, Created, Finished);
	}

	public bool IsCurrentUserMetLevelRequirements()
	{
		return RequiredLevel <= AccountState.MaxCharacterLevel;
	}
}
