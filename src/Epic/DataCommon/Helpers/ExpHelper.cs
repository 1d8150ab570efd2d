/*
 * Maps total experience to character levels. NextDeltaExp gives the experience needed to leave a
 * level, as a piecewise-linear function of the level. Calc, GetExp and DeltaExp each walk that
 * function upward from level 1, tracking the start and end thresholds of the current level in an
 * ExpRange.
 */
namespace Epic.DataCommon.Helpers
{
    /// <summary>
    /// Holds a level, the total experience at which that level starts (previous), and the total at
    /// which the next level starts (next).
    /// </summary>
    public class ExpRange
    {
        public int previous;
        public int next;
        public int level;

        public override string ToString()
        {
            return "Level " + level + "(" + previous + "; " + next + ")";
        }
    }

    public class ExpHelper
    {
        /// <summary>
        /// For example, level 1 needs 150, level 4 needs 500, level 9 needs 1500, level 15 needs
        /// 9000, level 30 needs 300,000 and level 34 needs 2,400,000.
        /// </summary>
        public static int NextDeltaExp(int deltaExp, int level)
        {
            if (level < 4)
            {
                return 50 + level*100;
            }
            if (level < 9)
            {
                return 500 + (level - 4)*200;
            }
            if (level < 15)
            {
                return 1500 + (level - 9)*1000;
            }
            if (level < 20)
            {
                return 9000 + (level - 15)*3000;
            }
            if (level < 25)
            {
                return 25000 + (level - 20)*4000;
            }
            if (level < 30)
            {
                return 46000 + (level - 25)*6000;
            }
            if (level < 34)
            {
                return 300000 + (level - 30)*300000;
            }
            return 2400000 + (level - 34)*600000;
        }


        public static ExpRange Calc(int exp)
        {
            var expInfo = new ExpRange();
            expInfo.level = 1;
            expInfo.previous = 0;
            expInfo.next = NextDeltaExp(0, 1);
            // Experience exactly equal to next already counts as the next level. For example, exp
            // 200 passes 150, which gives level 2 with range (150; 400). Zero or negative
            // experience stays at level 1.
            while (expInfo.next <= exp)
            {
                expInfo.level ++;
                int deltaExp = expInfo.next - expInfo.previous;
                expInfo.previous = expInfo.next;
                expInfo.next = expInfo.next + NextDeltaExp(deltaExp, expInfo.level);
            }
            return expInfo;
        }

        public static int GetExp(int level)
        {
            var expInfo = new ExpRange();
            expInfo.level = 1;
            expInfo.previous = 0;
            expInfo.next = NextDeltaExp(0, 1);
            // Gives the total experience at which a level starts. Level 1 or lower gives 0, and
            // level 3 gives 150 + 250 = 400.
            while (expInfo.level < level)
            {
                expInfo.level++;
                int deltaExp = expInfo.next - expInfo.previous;
                expInfo.previous = expInfo.next;
                expInfo.next = expInfo.next + NextDeltaExp(deltaExp, expInfo.level);
            }
            return expInfo.previous;
        }

        public static int DeltaExp(int currExp, int deltaLevel)
        {
            int result = 0;
            var expInfo = Calc(currExp);
            // The target is capped at level 35. The sum runs from the start of the current level,
            // not from currExp, so currExp 200 with deltaLevel 1 gives 400 − 150 = 250.
            int targetLevel = System.Math.Min(expInfo.level + deltaLevel, 35);
            while (expInfo.level < targetLevel)
            {
                expInfo.level++;
                int deltaExp = expInfo.next - expInfo.previous;
                expInfo.previous = expInfo.next;
                expInfo.next = expInfo.next + NextDeltaExp(deltaExp, expInfo.level);
                result += deltaExp;
            }
            return result;
        }
    }
}
