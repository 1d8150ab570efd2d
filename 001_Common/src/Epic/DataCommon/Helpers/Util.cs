using System;

namespace Epic.DataCommon.Helpers
{
    public static class Util
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            return Random.Next(min, max);
        }
    }
}
