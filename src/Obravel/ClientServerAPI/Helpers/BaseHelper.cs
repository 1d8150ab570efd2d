/*
 * Rounds a double to an int: 0 unless the value is positive, otherwise at least 1.
 */
namespace Obravel.ClientServerAPI.Helpers {
    public class BaseHelper {
        public static int Round(double d) {
            if (!(d > 0)) return 0;
            return System.Math.Max(1, (int)System.Math.Round(d));
        }
    }
}
