/*
 * Computes tower rewards for one floor and for a run of floors; every fifth floor pays double gold
 * and double score. GetReward adds the per-floor Funds and score over an inclusive range and can
 * scale both by a streak multiplier. ParseTowerInfo unpacks a score and a level from one packed
 * integer.
 */
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    public class FinishTowerLevelHelper
    {
        public const short MaxLevelSeconds = 60;
        public const short MaxLevel = 100;

        public static Funds GetFunds(short towerLevel)
        {
            // Gold is 50 plus 5 per floor. Floor 10 gives 100, which is then doubled to 200.
            var res = new Funds(50 + 5*towerLevel, 0, 0);
            if (towerLevel%5 == 0)
                res.Set(AmountType.Gold, res.Gold*2);
            return res;
        }

        public static int Score(short towerLevel)
        {
            // Floor 1 scores 100. Floor 5 scores 180, doubled to 360.
            var res = (100 + (towerLevel - 1)*20);
            if (towerLevel%5 == 0)
                res *= 2;
            return res;
        }

        public static void GetReward(short startTowerLevel, short endTowerLevel, out Funds funds, out int score, bool withBonus = false)
        {
            funds = new Funds(0, 0, 0);
            score = 0;
            // Both ends of the range are included. If start is above end, the result is zero funds
            // and zero score.
            for (short towerLevel = startTowerLevel; towerLevel <= endTowerLevel; towerLevel++)
            {
                funds += GetFunds(towerLevel);
                score += Score(towerLevel);
            }
            if (withBonus)
            {
                // The floor count is an int, so this call picks the private float overload. Three
                // floors give a multiplier of 1.3, and a single floor gives 1.
                funds = funds*GetBonus(endTowerLevel - startTowerLevel + 1);
                score = BaseHelper.Round(score*GetBonus(endTowerLevel - startTowerLevel + 1));
            }
        }

        public static Funds GetEnterFunds(short floor)
        {
            return new Funds(50 + 5*floor, 0, 0);
        }

        public static void ParseTowerInfo(int towerInfo, out short towerLevel, out int score)
        {
            // towerInfo is packed as score*1000 + level. 12345 gives score 12 and level 345.
            score = towerInfo/1000;
            towerLevel = (short) (towerInfo - score*1000);
        }

        public static int GetBonus(short levelInRow, int currentReward)
        {
            // The result is truncated: 3 floors on a reward of 200 give 60.
            return (int) (currentReward*0.1f*levelInRow);
        }

        private static float GetBonus(int levelInRow)
        {
            var res = 1f;
            if (levelInRow > 1)
                res += 0.1f*levelInRow;
            return res;
        }
    }
}
