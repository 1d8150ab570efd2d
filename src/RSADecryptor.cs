using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reads a log that RSAEncryptor wrote: each block of KeySize / 8 bytes is decrypted with the private
/// key of the log encryption settings, and the pieces joined make the text.
/// </summary>
public static class RSADecryptor
{
    private static RSA privateKey;

    public static void Init()
    {
        if (privateKey == null)
        {
            privateKey = RSAEncryptor.LoadKey("PrivateKey");
        }
    }

    public static string DecryptBinaryData(byte[] data)
    {
        Init();
        int blockSize = privateKey.KeySize / 8;
        using (MemoryStream text = new MemoryStream())
        {
            for (int offset = 0; offset + blockSize <= data.Length; offset += blockSize)
            {
                byte[] block = new byte[blockSize];
                Array.Copy(data, offset, block, 0, blockSize);
                byte[] piece = privateKey.Decrypt(block, RSAEncryptionPadding.Pkcs1);
                text.Write(piece, 0, piece.Length);
            }
            return Encoding.UTF8.GetString(text.ToArray());
        }
    }
}
