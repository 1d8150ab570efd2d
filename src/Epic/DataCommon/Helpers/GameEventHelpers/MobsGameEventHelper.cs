/*
 * Mob event rules. The event opens from level 1 and lasts 48 hours (172800 s), with 9 hours (32400
 * s) pending. The first three tiers pay teeth; the last two leave Type at its default and set
 * larger minimums of that type.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public class MobsGameEventHelper : AbstractGameEventHelper
    {
        public override Int32 RequiredLevel { get { return 1; } }

        protected override sealed Int32 CalculateDuration()
        {
            return (Int32) TimeSpan.FromHours(48).TotalSeconds;
        }

        protected override Int32 CalculatePending()
        {
            return (Int32)TimeSpan.FromHours(9).TotalSeconds;
        }

        protected override void FillRewardsList()
        {
            // Small multipliers scale large values. For place 3 with value 4500, tier 1 gives
            // 4500/225 = 20 teeth and 58 reputation after truncating 58.5. Value 0 gives the
            // minimums of 2 and 15.
            RewardsList = new[]
            {
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 1 / 90f, MinResources = 5, MultReputation = 0.033f, MinReputation = 40 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 1 / 225f, MinResources = 2, MultReputation = 0.013f, MinReputation = 15 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 1 / 525f, MinResources = 1, MultReputation = 0.0057f, MinReputation = 6 },
                new GameEventRewardData { MultResources = 1 / 1200f, MinResources = 250, MultReputation = 0.0025f, MinReputation = 3 },
                new GameEventRewardData { MultResources = 1 / 2700f, MinResources = 100, MultReputation = 0.0011f, MinReputation = 1 },
            };
        }
    }
}
