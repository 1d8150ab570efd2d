/*
 * Rounds positive values to at least 1, and maps zero and negatives to 0.
 */
using System;


namespace Epic.DataCommon.Helpers
{
    public class BaseHelper
    {
        public static int Round(double d)
        {
            return d > 0 ? Math.Max(1, (int)Math.Round(d)) : 0;
        }
    }
}
