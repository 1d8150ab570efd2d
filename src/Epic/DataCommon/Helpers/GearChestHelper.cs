/*
 * Holds gear chest settings and has no logic: maximum craft level lists per chest kind, a minimum
 * item sell price for the gold chest, and a probability constant.
 */
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    public class GearChestHelper
    {
        public static int[] MaxCraftLevelsForCrystalChest = new[] { 5, 6, 7, 10 };
        public static int[] MaxCraftLevelsForLegendaryChest = new[] { 6, 7, 10 };
        public static int[] MaxCraftLevelsForGoldChest = new[] { 6, 7, 10 };

        public static double MinItemSellPriceForGoldChest = 4000;

        public const float GoldChestLikeCrystalChestProbability = 0.01f;
    }
}
