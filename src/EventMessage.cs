/*
 * Builds event news entries for the start and the finish of a game event, either from server
 * response data or from a string that ToString produced. Both string forms use the separator
 * field, so ToString and the string constructor must keep the same field order. Subject and Text
 * turn the stored flags into localized, colored titles and bodies. For finished events,
 * noParticipants, youNotParticipate and isRewarded choose which message is shown.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using System;
using UnityEngine;

public class EventMessage : BaseMessage
{
	public long Id;
	public bool eventStart;
	public GameEventType eventType;
	public int killCount;
	public bool isRewarded;
	private bool noParticipants = false; // Skip winner info.
	private bool youNotParticipate = false; // Skip details about you.

	public string winnerName = string.Empty;

	public int duration;
	
	/// <summary>
	/// ToString and the string constructor both use this separator, so changing it makes strings
	/// that were already saved unreadable.
	/// </summary>
	private string separator = "_\\/\\/_";

	public EventMessage(GameEventResponseData responseData, bool start)
	{
		type = GameMessageType.Events;
		Id = responseData.Id;
		eventStart = start;
		eventType = responseData.GameEventType;
		// A start message is dated by Created and a finish message by Finished; duration is their
		// difference in the same units.
		timestamp = start ? responseData.Created : responseData.Finished;
		duration = responseData.Finished - responseData.Created;
		
		if (!start && responseData.Data != null)
		{
			// A missing CurrentIsRewarded counts as not rewarded. A rewarded user gets their own
			// score and name; otherwise the leader's are shown, and CurrentEventValue must have a
			// value whenever isRewarded is true.
			isRewarded = responseData.Data.CurrentIsRewarded.HasValue
				? responseData.Data.CurrentIsRewarded.Value
				: false;
			killCount = isRewarded ? responseData.Data.CurrentEventValue.Value : responseData.Data.LeaderEventValue;
			youNotParticipate = killCount < 1;
			winnerName = isRewarded ? responseData.Data.CurrentUserName : responseData.Data.LeaderUserName;
		}
		else if (!start)
		{
			// A finish that arrives without data is treated as having no participants.
			noParticipants = true;
		}
	}

	public EventMessage(string fromString)
	{
		type = GameMessageType.Events;
		// Fields come in ToString order: id, start flag, type as a byte number, timestamp,
		// rewarded, kill count, winner, duration. The first six are required; with fewer, the
		// message logs and keeps default values apart from type.
		var subStrings = fromString.Split(new[]{ separator }, StringSplitOptions.None);
		if (subStrings.Length < 6)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
							"Wrong parameter number ({0}) for EventMessage from string \"{1}\"",
							subStrings.Length, fromString);
			return;
		}
		
		var evStart = StringHelper.GetBool(subStrings[1], false);
		Id = StringHelper.GetInt(subStrings[0], 0);
		eventStart = evStart;
		eventType = (GameEventType)StringHelper.GetByte(subStrings[2], 0);
		timestamp = StringHelper.GetInt(subStrings[3], 0); 
		isRewarded = StringHelper.GetBool(subStrings[4], false);
		killCount = StringHelper.GetInt(subStrings[5], 0);
		// Strings of six or seven parts are still read, with an empty winner and zero duration as
		// defaults.
		this.winnerName = subStrings.Length > 6 ? subStrings[6] : string.Empty;
		this.duration = subStrings.Length > 7 ? StringHelper.GetInt(subStrings[7], 0) : 0;
		if (!evStart)
		{
			youNotParticipate = killCount < 1;
			// Here noParticipants comes from an empty winner name, whereas the response-data
			// constructor takes it from missing data.
			noParticipants = (winnerName == null || winnerName.Length == 0);
		}
	}

	string GetEventTitle()
	{
		return Language.Get("Screens:Events.EventTitle." + eventType);
	}

	string GetEventWinnerTitle()
	{
		return Language.Get("Screens:Events.EventWinner." + eventType);
	}

	string GetEventTask()
	{
		return Language.Get("Screens:Events.StartDescription.Target." + eventType);
	}

	string GetEventScoreName()
	{
		return Language.Get("Screens:Events.ScoreName." + eventType);
	}

	/// <summary>
	/// A start message counts as scheduled while its timestamp is still ahead of Util.Now.
	/// </summary>
	bool EventScheduled { get { return eventStart && timestamp > Util.Now; } }

	public string Subject
	{
		get
		{
			if (eventStart)
			{
				return "[ff9d02]" +
					  (EventScheduled ? Language.Get("Screens:News.Title.EventScheduled") :  // Event scheduled
					  Language.Get("Screens:News.Title.EventStarted")) +                      // Event started
					  "[-]"; 
			}
			else
				return "[77bb2d]" + Language.Get("Screens:News.Title.EventFinished") + "[-]";       // Event finished.
		}
	}

	public override string ToString()
	{
		// The event type is written as its byte number so that GetByte in the string constructor
		// can read it back.
		string[] components = {Id.ToString(), eventStart.ToString(), ((byte)eventType).ToString(), timestamp.ToString(),
			isRewarded.ToString(), killCount.ToString(), winnerName ?? string.Empty, duration.ToString()};
		return string.Join(separator, components);
	}

	public string Text
	{
		get
		{
			if (eventStart)
			{
                // The time is formatted as a moment duration + 1 seconds from now and is only used
                // for events already started.
                string dur = TimeHelper.GetTimeFormatted(Util.Now + duration + 1, TimeIntervals.Hour, true);
                if (EventScheduled)
                    return Language.GetFormatted("Screens:News.ScheduledEvent", GetEventTitle());
                else
                    return Language.GetFormatted(string.Format("Screens:News.Start{0}Event", eventType), dur);
			}
			else
			{
				// For a finished event the first matching case wins: no participants, then the
				// user not taking part, then not rewarded (showing the leader at position 1 with
				// the score), then the rewarded winner message.
				var eventHelper = Epic.DataCommon.Helpers.GameEventHelpers.HelperLibrary.GetInstance(eventType);

				Funds reward;
				int honorPoints;
				// Pending time is the helper's Pending length plus one second from now, formatted
				// like the start duration.
				var pendingTime = Util.Now + eventHelper.Pending + 1;
                string pending = TimeHelper.GetTimeFormatted(pendingTime, TimeIntervals.Hour, true);
				if (noParticipants)
					return Language.GetFormatted("Screens:News.FinishEventNoParticipants",
						new object[] { GetEventTitle(), pending });
				else if (youNotParticipate)
					return Language.GetFormatted("Screens:News.FinishEventUserNorParticipate",
						new object[] { GetEventTitle(), pending });
				else if (!isRewarded)
					return Language.GetFormatted("Screens:News.FinishEventWithReward",
						new object[]{ GetEventTitle(), 1, killCount, GetEventScoreName(), pending });

				eventHelper.Reward(1, killCount, out reward, out honorPoints); // Position starts with 1.
				// The reward text is the Funds price string followed by the honor points that
				// Reward computed for first place with killCount.
				return Language.GetFormatted("Screens:News.FinishEventMessage",
					GetEventWinnerTitle(), winnerName, killCount, GetEventScoreName(),
					reward.ToPriceStr() + ", Ω" + honorPoints);
			}
		}
	}
}
