/*
 * Dragon event rules. The event opens from level 20 and runs 120 hours (432000 s), with 27 hours
 * (97200 s) of pending time. Every tier of its reward table pays teeth.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public class DragonGameEventHelper : AbstractGameEventHelper
    {
        public override Int32 RequiredLevel { get { return 20; } }

        protected override sealed Int32 CalculateDuration()
        {
            return (Int32) TimeSpan.FromHours(120).TotalSeconds;
        }

        protected override Int32 CalculatePending()
        {
            return (Int32) TimeSpan.FromHours(27).TotalSeconds;
        }

        protected override void FillRewardsList()
        {
            // For place 5 with value 30, tier 1 applies: max(50, 60) = 60 teeth and max(50, 240) =
            // 240 reputation.
            RewardsList = new[]
            {
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 5f, MinResources = 100, MultReputation = 20f, MinReputation = 120 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 2f, MinResources = 50, MultReputation = 8f, MinReputation = 50 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.75f, MinResources = 25, MultReputation = 3f, MinReputation = 20 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.5f, MinResources = 5, MultReputation = 1.5f, MinReputation = 8 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.1f, MinResources = 1, MultReputation = 0.5f, MinReputation = 4 },
            };
        }
    }
}
