using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PG;

/// <summary>
/// DES text decryption in the project's DES layout (PGText): the caller's key, its first 8
/// characters as UTF-8, a zero IV, Base64 cipher text, UTF-8 plain text.
/// </summary>
public static class DesEncrypt
{
    /// <summary>
    /// Empty text when the input cannot be decrypted with that key.
    /// </summary>
    public static string Decrypt(string cipherText, string key)
    {
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(key) || key.Length < 8)
        {
            return string.Empty;
        }
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            byte[] rgbIV = new byte[8];
            byte[] input = Convert.FromBase64String(cipherText);
            using (DES des = DES.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                    cs.FlushFinalBlock();
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
        catch (Exception e)
        {
            PGDebug.LogError("DesEncrypt.Decrypt: " + e.Message);
            return string.Empty;
        }
    }
}
