/*
 * Tower event rules. The event opens from level 13 and lasts 24 hours (86400 s), with 4 hours
 * (14400 s) pending. Four tiers pay teeth; the last leaves Type at its default with a minimum of
 * 200.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public class TowerGameEventHelper : AbstractGameEventHelper
    {
        public override Int32 RequiredLevel { get { return 13; } }

        protected override sealed Int32 CalculateDuration()
        {
            return (Int32)TimeSpan.FromHours(24).TotalSeconds;
        }

        protected override Int32 CalculatePending()
        {
            return (Int32)TimeSpan.FromHours(4).TotalSeconds;
        }

        protected override void FillRewardsList()
        {
            // The multipliers are floats, and each product is truncated before the minimum
            // applies, so a result close to a whole number can come out one below it. A value of 0
            // yields only the minimums, for example 10 teeth and 60 reputation for place 1.
            RewardsList = new[]
            {
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 2000/3000f, MinResources = 10, MultReputation = 0.01f, MinReputation = 60 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 800/3000f, MinResources = 5, MultReputation = 0.004f, MinReputation = 25 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 333/3000f, MinResources = 2, MultReputation = 0.0016666667f, MinReputation = 10 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.045454547f, MinResources = 1, MultReputation = 0.00066666666f, MinReputation = 4 },
                new GameEventRewardData { MultResources = 0.05f / 2.6f, MinResources = 200, MultReputation = 0.00028571428f, MinReputation = 2 },
            };
        }
    }
}
