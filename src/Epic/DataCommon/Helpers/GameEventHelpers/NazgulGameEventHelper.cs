/*
 * Nazgul event rules. The event opens from level 3 and lasts 72 hours (259200 s), with 18 hours
 * (64800 s) pending. All five tiers pay teeth.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public class NazgulGameEventHelper : AbstractGameEventHelper
    {
        public override Int32 RequiredLevel { get { return 3; } }

        protected override sealed Int32 CalculateDuration()
        {
            return (Int32)TimeSpan.FromHours(72).TotalSeconds;
        }

        protected override Int32 CalculatePending()
        {
            return (Int32)TimeSpan.FromHours(18).TotalSeconds;
        }

        protected override void FillRewardsList()
        {
            // Place 1 with value 10 gives max(25, 40) = 40 teeth and max(80, 160) = 160
            // reputation. Place 2000 with value 10 falls to the last tier and gives 1 tooth and 3
            // reputation.
            RewardsList = new[]
            {
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 4f, MinResources = 25, MultReputation = 16f, MinReputation = 80 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 1.5f, MinResources = 10, MultReputation = 6f, MinReputation = 30 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.5f, MinResources = 5, MultReputation = 2f, MinReputation = 12 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.1f, MinResources = 2, MultReputation = 0.75f, MinReputation = 6 },
                new GameEventRewardData { Type = AmountType.Teeth, MultResources = 0.05f, MinResources = 1, MultReputation = 0.3f, MinReputation = 3 },
            };
        }
    }
}
