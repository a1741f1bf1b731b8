/*
 * Encrypts and decrypts strings with AES in ECB mode with PKCS7 padding. The key is built from a
 * fixed string, and ciphertext is carried as Base64 text.
 */
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public class EncryptUtils
{
    static private string onlyKey = "REPLACE_WITH_32_CHAR_AES_KEY_000";
    static private byte[] keyByteArr = null;
    /// <summary>
    /// Key bytes are the UTF-8 bytes of onlyKey, built once and cached.
    /// </summary>
    static byte[] keyByteArrMake()
    {
        if (keyByteArr == null)
        {
            keyByteArr = Encoding.UTF8.GetBytes(onlyKey);
        }
        return keyByteArr;
    }
    static RijndaelManaged aes256 = null;
    static RijndaelManaged aes256Make()
    {
        if (aes256 == null)
        {
            aes256 = new RijndaelManaged();
            aes256.Key = keyByteArrMake();
            aes256.Mode = CipherMode.ECB; //ECB:电子密码本，和 CBC:加密块链接;
            aes256.Padding = PaddingMode.PKCS7;
        }
        return aes256;
    }
    /// <summary>
    /// One encryptor and one decryptor are created when the type initialises, and every call reuses
    /// them.
    /// </summary>
    static ICryptoTransform encryptor = aes256Make().CreateEncryptor();
    static ICryptoTransform decryptor = aes256Make().CreateDecryptor();
    /// <summary>
    /// AES加密
    /// </summary>
    /// <returns></returns>
    public static string AESEncrypt(string data)
    {
        byte[] plainBytes = Encoding.UTF8.GetBytes(data);
        // The UTF-8 bytes are encrypted in one final block and returned as Base64.
        string encrypted = System.Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
        return encrypted;
    }
    /// <summary>
    /// AES解密
    /// </summary>
    /// <param name="data">待解密字符串</param>
    /// <returns></returns>
    public static string AESDecrypt(string data)
    {
        // Input that is not valid Base64 makes FromBase64String throw FormatException before any
        // decryption.
        byte[] reBytes = System.Convert.FromBase64String(data);
        string result = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(reBytes, 0, reBytes.Length));
        return result;
    }
}
