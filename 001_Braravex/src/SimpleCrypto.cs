/*
 * Encrypts and decrypts strings with DES using a static key and IV. Encrypt turns UTF-16 text into
 * Base64, and Decrypt reverses each step.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public static class SimpleCrypto
{

    static readonly byte[] KEY = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
    static readonly byte[] IV = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };


    public static string Encrypt(this string text)
    {

        SymmetricAlgorithm crypt = DES.Create();

        ICryptoTransform encryptor = crypt.CreateEncryptor(KEY, IV);

        // Encoding.Unicode gives two bytes per UTF-16 code unit. Decrypt must use the same
        // encoding to rebuild the text.
        byte[] src = Encoding.Unicode.GetBytes(text);
        byte[] dest = encryptor.TransformFinalBlock(src, 0, src.Length);

        return Convert.ToBase64String(dest);

    }


    public static string Decrypt(this string text)
    {

        SymmetricAlgorithm crypt = DES.Create();

        ICryptoTransform decryptor = crypt.CreateDecryptor(KEY, IV);

        // Input must be Base64 made by Encrypt with the same KEY and IV. Any other input throws
        // FormatException or CryptographicException.
        byte[] src = Convert.FromBase64String(text);
        byte[] dest = decryptor.TransformFinalBlock(src, 0, src.Length);

        return Encoding.Unicode.GetString(dest);

    }

}
