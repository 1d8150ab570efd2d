/*
 * Turns a byte array into a lowercase hexadecimal string with two digits per byte, and gives null
 * for null input.
 */
using System.Text;

public class AlgorithmHelper
{
    public static string ByteArrayToString(byte[] bytes)
    {
        if (bytes == null)
        {
            return null;
        }
        StringBuilder hash = new StringBuilder(bytes.Length*2);
        foreach (byte b in bytes)
        {
            hash.AppendFormat("{0:x2}", b);
        }
        return hash.ToString();
    }
}
