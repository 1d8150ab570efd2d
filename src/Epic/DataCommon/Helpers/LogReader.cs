/*
 * Turns a log blob back into text. SharpZipLib first gunzips the blob, then RSADecryptor decrypts
 * the bytes to a string. ReadLog is the only public entry point, and decompression must come first
 * because the decryptor is given the unzipped bytes.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.GZip;

namespace Epic.DataCommon.Helpers
{
    public class LogReader
    {
        public LogReader()
        {
        }

        public static string ReadLog(byte[] binaryData)
        {
            return Decode(Unarchive(binaryData));
        }

        private static byte[] Unarchive(byte[] archivedData)
        {
            byte[] unarchivedData = new byte[0];
            byte[] buffer = new byte[4096];
            using (MemoryStream inputStream = new MemoryStream(archivedData))
            {
                using (GZipInputStream gzipInputStream = new GZipInputStream(inputStream))
                {
                    using (MemoryStream outputStream = new MemoryStream())
                    {
                        // Copies the whole decompressed stream through a 4 KB buffer, and the
                        // in-memory output grows to fit.
                        StreamUtils.Copy(gzipInputStream, outputStream, buffer);
                        unarchivedData = outputStream.ToArray();
                    }
                }
            }
            return unarchivedData;
        }

        private static string Decode(byte[] codedData)
        {
            // Init runs on every decode, before each decryption.
            RSADecryptor.Init();
            string decodedData = RSADecryptor.DecryptBinaryData(codedData);
            return decodedData;
        }
    }
}
