/*
 * Base for game event reward rules. A subclass supplies its required level, a reward table with
 * one row per tier, and its duration and pending times in seconds. Reward then turns a finishing
 * place and a value into Funds of one amount type plus reputation.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public abstract class AbstractGameEventHelper
    {
        public abstract Int32 RequiredLevel { get; }
        public Int32 Duration { get; private set; }
        public Int32 Pending { get; private set; }

        protected GameEventRewardData[] RewardsList;

        protected abstract void FillRewardsList();
        protected abstract Int32 CalculateDuration();
        protected abstract Int32 CalculatePending();

        protected AbstractGameEventHelper()
        {
            // These calls run inside the base constructor, before any derived constructor body, so
            // overrides can use only constants. The table is filled before the times are computed.
            FillRewardsList();
            Duration = CalculateDuration();
            Pending = CalculatePending();
        }

        public void Reward(Int32 place, Int32 value, out Funds funds, out Int32 reputation)
        {
            var d = GetRewardData(place);
            funds = new Funds(0, 0, 0);
            // Only the tier's amount type is set. Each product is truncated first and then raised
            // to the minimum, so a value of 0 still earns both minimums.
            funds.Set(d.Type, Math.Max(d.MinResources, (Int32)(value * d.MultResources)));
            reputation = Math.Max(d.MinReputation, (Int32)(value * d.MultReputation));
        }

        private GameEventRewardData GetRewardData(Int32 place)
        {
            // Tiers follow GameEventHelper.Intervals {1,10,100,1000}. Place 1 maps to index 0,
            // places 2–10 to 1, 11–100 to 2 and 101–1000 to 3; any higher place falls back to
            // index 4. RewardsList therefore needs Intervals.Length + 1 rows.
            var res = RewardsList[GameEventHelper.Intervals.Length];
            for (var i = 0; i < GameEventHelper.Intervals.Length; i++)
            {
                if (place > GameEventHelper.Intervals[i]) continue;
                res = RewardsList[i];
                break;
            }
            return res;
        }
    }
}
