/*
 * Computes the rewards for finishing a raid from its RaidType and boss level: the bag count, the
 * experience, the Funds and the reputation. Each method switches on the raid type by itself, and
 * any type other than Nazgul or Dragon yields zero or empty Funds. A new raid type therefore needs
 * its own case in all four methods.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    // ReSharper disable once InconsistentNaming
    public class FinishRaidHelper
    {
        /// <summary>
        /// The bag count is fixed per raid type and does not depend on boss level.
        /// </summary>
        public static int GetBagCount(RaidType raidType)
        {
            switch (raidType)
            {
                case RaidType.Nazgul:
                    return 3;
                case RaidType.Dragon:
                    return 5;
                default:
                    return 0;
            }
        }

        public static int GetExperience(RaidType raidType, int raidBossLevel)
        {
            switch (raidType)
            {
                case RaidType.Nazgul:
                    // Nazgul experience rises in linear segments, and the base jumps at each
                    // boundary. Level 3 gives 500, level 10 gives 675, level 11 gives 1000, level
                    // 30 gives 3000 and level 31 gives 4000. Levels under 3 fall below 500; level
                    // 1 gives 450.
                    if (raidBossLevel <= 10)
                        return 500 + 25*(raidBossLevel - 3);
                    if (raidBossLevel <= 19)
                        return 1000 + 50*(raidBossLevel - 11);
                    if (raidBossLevel <= 24)
                        return 1500 + 100*(raidBossLevel - 20);
                    if (raidBossLevel <= 30)
                        return 2000 + 200*(raidBossLevel - 25);
                    return 3600 + 400*(raidBossLevel - 30);
                case RaidType.Dragon:
                    // Level 20 gives 2000, level 25 gives 3000 and level 31 gives 5100. Levels
                    // under 20 still use the first formula, so level 10 gives 500.
                    if (raidBossLevel <= 24)
                        return 2000 + 150*(raidBossLevel - 20);
                    if (raidBossLevel <= 30)
                        return 3000 + 300*(raidBossLevel - 25);
                    return 4500 + 600*(raidBossLevel - 30);
                default:
                    return 0;
            }
        }

        public static Funds GetFunds(RaidType raidType, int raidBossLevel)
        {
            switch (raidType)
            {
                case RaidType.Nazgul:
                    // The Funds arguments are gold, crystal and teeth, the same order
                    // ItemHelper.BuyPrice uses. Math.Max keeps gold at zero for level 1 or lower.
                    // Level 20 gives 285 gold and 20/10+1 = 3 teeth.
                    if (raidBossLevel <= 20)
                        return new Funds(Math.Max(0, (raidBossLevel - 1)*15), 0, raidBossLevel/10 + 1);
                    if (raidBossLevel <= 30)
                        return new Funds((raidBossLevel - 10)*20, 0, (raidBossLevel - 20)/5 + 3);
                    return new Funds((raidBossLevel - 20)*25, 0, 5);
                case RaidType.Dragon:
                    // Dragon always pays 50 gold per level and 1 crystal. Teeth equal the level up
                    // to 25, then add 5 per level (level 28 gives 40), and stay at 50 above level
                    // 30.
                    var res = new Funds(raidBossLevel*50, 1, 0);
                    if (raidBossLevel <= 25)
                        res.Set(AmountType.Teeth, raidBossLevel);
                    else if (raidBossLevel <= 30)
                        res.Set(AmountType.Teeth, (raidBossLevel - 25)*5 + 25);
                    else res.Set(AmountType.Teeth, 50);
                    return res;
                default:
                    return new Funds(0, 0, 0);
            }
        }

        public static int GetReputation(RaidType raidType, int raidBossLevel)
        {
            switch (raidType)
            {
                case RaidType.Nazgul:
                    // The division is integer, so level 25 gives 3.
                    return 1 + raidBossLevel/10;
                case RaidType.Dragon:
                    // Level 25 gives 7. Level 19 gives 5, because -1/2 truncates to 0.
                    return 5 + (raidBossLevel - 20)/2;
                default:
                    return 0;
            }
        }
    }
}
