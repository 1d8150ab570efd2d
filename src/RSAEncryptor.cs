using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Encrypts the log's lines with the public key of the log encryption settings
/// (Resources/LogEncryption.asset), so that only the log reader, which holds the private key, reads
/// them. A text longer than one RSA block is cut into pieces, each its own block of KeySize / 8 bytes.
/// </summary>
public static class RSAEncryptor
{
    /// <summary>
    /// The room that PKCS #1 v1.5 padding takes in each block.
    /// </summary>
    private const int PaddingSize = 11;

    private static RSA publicKey;

    public static void Init()
    {
        if (publicKey == null)
        {
            publicKey = LoadKey("PublicKey");
        }
    }

    public static byte[] EncryptText(string text)
    {
        Init();
        byte[] data = Encoding.UTF8.GetBytes(text);
        int pieceSize = publicKey.KeySize / 8 - PaddingSize;
        using (MemoryStream blocks = new MemoryStream())
        {
            for (int offset = 0; offset < data.Length; offset += pieceSize)
            {
                byte[] piece = new byte[Math.Min(pieceSize, data.Length - offset)];
                Array.Copy(data, offset, piece, 0, piece.Length);
                byte[] block = publicKey.Encrypt(piece, RSAEncryptionPadding.Pkcs1);
                blocks.Write(block, 0, block.Length);
            }
            return blocks.ToArray();
        }
    }

    /// <summary>
    /// The key that the settings' field holds, as RSA key XML.
    /// </summary>
    internal static RSA LoadKey(string field)
    {
        TextAsset settings = (TextAsset)Resources.Load("LogEncryption", typeof(TextAsset));
        foreach (string line in settings.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
        {
            if (line.StartsWith(field + ":"))
            {
                RSA key = RSA.Create();
                key.FromXmlString(line.Substring(field.Length + 1).Trim());
                return key;
            }
        }
        throw new InvalidOperationException("No " + field + " in " + settings.name + ".");
    }
}
