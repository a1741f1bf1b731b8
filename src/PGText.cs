/*
 * Encrypts and decrypts strings with DES using the .NET defaults of CBC mode and PKCS7 padding,
 * and carries the ciphertext as Base64. The key is the UTF-8 bytes of the first eight characters
 * of the key string, and the IV is the shared Keys array, so both directions must use the same key
 * text. Errors are not thrown: the exception message is returned in place of the result.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class PGText
{
    #region PUBLIC METHODS

    /// <summary>
    /// 加密数据
    /// </summary>
    /// <param name="encryptKey"></param>
    /// <param name="encryptString"></param>
    /// <returns></returns>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // A key shorter than eight characters, or one whose first eight characters encode to
            // more than eight bytes, raises an exception, and its message comes back as the
            // result.
            var rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            var rgbIV = Keys;
            var inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            var dcsp = new DESCryptoServiceProvider();
            var mStream = new MemoryStream();
            var cStream = new CryptoStream(mStream, dcsp.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the final padded block. A 5-byte input becomes 8 bytes of ciphertext (12
            // Base64 characters), and an 8-byte input becomes 16 bytes (24 characters), because a
            // full padding block is added.
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    /// <summary>
    /// 解密数据
    /// </summary>
    /// <param name="decryptKey"></param>
    /// <param name="decryptString"></param>
    /// <returns></returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            var rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            var rgbIV = Keys;
            var inputByteArray = Convert.FromBase64String(decryptString);
            var dcsp = new DESCryptoServiceProvider();
            var mStream = new MemoryStream();
            var cStream = new CryptoStream(mStream, dcsp.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    #endregion

    #region NATIVE FIELDS
    /// <summary>
    /// Used as the IV by both methods, so text encrypted here decrypts only with this same array.
    /// </summary>
    private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    #endregion
}
