/*
 * Converts hour and day counts to seconds (3600 per hour, 86400 per day); int results overflow
 * past 24855 days.
 */
namespace Obravel.ClientServerAPI.Utils {

    public static class IntExt
    {
        private const int SecondsInHour = 3600;

        public static int HoursInSeconds(this int value)
        {
            return value * SecondsInHour;
        }

        public static int DaysInSeconds(this int value)
        {
            return HoursInSeconds(value*24);
        }
    }
}
