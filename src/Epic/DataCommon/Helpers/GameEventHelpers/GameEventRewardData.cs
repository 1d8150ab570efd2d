using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    /// <summary>
    /// The reward of one place bracket of an event: the amount it pays in (Gold unless set) and
    /// the multipliers and minimums of that amount and of reputation.
    /// </summary>
    public class GameEventRewardData
    {
        public AmountType Type { get; set; }
        public Single MultResources { get; set; }
        public Int32 MinResources { get; set; }
        public Single MultReputation { get; set; }
        public Int32 MinReputation { get; set; }
    }
}
