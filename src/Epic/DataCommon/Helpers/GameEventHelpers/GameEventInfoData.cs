/*
 * Holds an event's leader name and score, plus the optional name, score, reward flag and position
 * of the current user, and converts them to and from a message string using the base class's
 * DeSerializeMessage and SerializeMessageFromArray. The leader pair is written on every call to
 * ToString. The four current fields travel only as a group, so a round trip keeps them only when
 * all four are set. Values come from a constructor, from SetCurrent, or from parsing a message in
 * the string constructor.
 */
using System;
using System.Globalization;
using Epic.DataCommon.Helpers;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public class GameEventInfoData : AbstractSerializeHelper
    {
        public string LeaderUserName { get; set; }
        public Int32 LeaderEventValue { get; set; }
        /// <summary>
        /// Current fields have private setters, so outside code changes them only through
        /// SetCurrent or a constructor.
        /// </summary>
        public string CurrentUserName { get; private set; }
        public Int32? CurrentEventValue { get; private set; }
        public bool? CurrentIsRewarded { get; private set; }
        public int? CurrentPosition { get; private set; }

        /// <summary>
        /// Leaves LeaderUserName null, LeaderEventValue 0 and every current field null, so ToString
        /// writes only the leader pair.
        /// </summary>
        public GameEventInfoData()
        {
        }

        public GameEventInfoData(string leaderUserName, Int32 leaderEventValue)
        {
            LeaderUserName = leaderUserName;
            LeaderEventValue = leaderEventValue;
        }

        public GameEventInfoData(string leaderUserName, Int32 leaderEventValue, string currentUserName, Int32? currentEventValue, bool? currentIsRewarded, Int32? currentPosition)
            : this(leaderUserName, leaderEventValue)
        {
            LeaderUserName = leaderUserName;
            LeaderEventValue = leaderEventValue;
            CurrentUserName = currentUserName;
            CurrentEventValue = currentEventValue;
            CurrentIsRewarded = currentIsRewarded;
            CurrentPosition = currentPosition;
        }

        /// <summary>
        /// Needs at least two items to read anything. Exactly six items also fill the current
        /// user; two to five items read only the leader. Parse throws on malformed numbers or
        /// booleans.
        /// </summary>
        public GameEventInfoData(string data)
        {
            string[] messageItems = DeSerializeMessage(data);
            if (messageItems.Length >= 2)
            {
                LeaderUserName = messageItems[0];
                LeaderEventValue = Int32.Parse(messageItems[1]);
                if (messageItems.Length == 6)
                {
                    CurrentUserName = messageItems[2];
                    CurrentEventValue = Int32.Parse(messageItems[3]);
                    // Boolean.Parse accepts the "True"/"False" text written by ToString.
                    CurrentIsRewarded = Boolean.Parse(messageItems[4]);
                    CurrentPosition = Int32.Parse(messageItems[5]);
                }
            }
        }

        /// <summary>
        /// Lets a leader-only instance gain current-user data before serializing. A null or empty
        /// name, or any null value, makes ToString drop all four.
        /// </summary>
        public void SetCurrent(string currentUserName, Int32? currentEventValue, bool? currentIsRewarded, Int32? currentPosition)
        {
            CurrentUserName = currentUserName;
            CurrentEventValue = currentEventValue;
            CurrentIsRewarded = currentIsRewarded;
            CurrentPosition = currentPosition;
        }

        /// <summary>
        /// Writes six fields only when every current field is set; otherwise it writes just the
        /// leader's two.
        /// </summary>
        public override string ToString()
        {
            // For example, with name, value and reward set but CurrentPosition null, only two
            // fields are written, and parsing that message leaves all four current fields null.
            if (!string.IsNullOrEmpty(CurrentUserName) && CurrentEventValue != null && CurrentIsRewarded != null && CurrentPosition != null)
            {
                return SerializeMessageFromArray(
                    LeaderUserName,
                    LeaderEventValue.ToString(CultureInfo.InvariantCulture),
                    CurrentUserName,
                    CurrentEventValue.Value.ToString(CultureInfo.InvariantCulture),
                    CurrentIsRewarded.Value.ToString(),
                    CurrentPosition.Value.ToString(CultureInfo.InvariantCulture));
            }
            return SerializeMessageFromArray(
                    LeaderUserName, 
                    LeaderEventValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
