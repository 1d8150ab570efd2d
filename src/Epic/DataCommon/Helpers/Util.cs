using System;
using System.Text;

namespace Epic.DataCommon.Helpers
{
    public static class Util
    {
        private static readonly Random Random = new Random();
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC; the time that the server and the client stamp.
        /// </summary>
        public static int Now
        {
            get { return (int)RealNow; }
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC with their fraction, for measuring short spans.
        /// </summary>
        public static double RealNow
        {
            get { return (DateTime.UtcNow - Epoch).TotalSeconds; }
        }

        /// <summary>
        /// The time (UTC) in the game's seconds, as Now counts them.
        /// </summary>
        public static int SecondsSinceReferenceDate(this DateTime time)
        {
            return (int)(time - Epoch).TotalSeconds;
        }

        /// <summary>
        /// The second at which today (UTC) began.
        /// </summary>
        public static long BeginOfDay
        {
            get { return (long)(DateTime.UtcNow.Date - Epoch).TotalSeconds; }
        }

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            return Random.Next(min, max);
        }

        /// <summary>
        /// A number from 0 up to, but not including, 1.
        /// </summary>
        public static double RandomRange()
        {
            return Random.NextDouble();
        }

        public static bool BitIsSet(this long value, int bit)
        {
            return (value & (1L << bit)) != 0;
        }

        public static bool BitIsSet(this int value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }

        public static int SetBit(this int value, int bit)
        {
            return value | (1 << bit);
        }

        private static readonly int[] RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] RomanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        /// <summary>
        /// The Roman numeral of a number from 1 (I) up; 0 and below give an empty string.
        /// </summary>
        public static string ToRoman(int number)
        {
            var result = new StringBuilder();
            for (var i = 0; i < RomanValues.Length; i++)
            {
                while (number >= RomanValues[i])
                {
                    result.Append(RomanDigits[i]);
                    number -= RomanValues[i];
                }
            }
            return result.ToString();
        }
    }
}
