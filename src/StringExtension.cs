using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using LitJson;

/// <summary>
/// String helpers: MD5 signatures of request fields, Base64 text, key lookup in LitJson data.
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// MD5 of the UTF-8 text as 32 lower-case hex digits.
    /// </summary>
    public static string Md5Hash(this string input)
    {
        byte[] hash;
        using (MD5 md5 = MD5.Create())
        {
            hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty));
        }
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    public static string Base64Encode(string plainText)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText ?? string.Empty));
    }

    /// <summary>
    /// Throws FormatException for text that is not Base64 (RoyalDuelSaveInfo catches it).
    /// </summary>
    public static string Base64Decode(string base64EncodedData)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64EncodedData ?? string.Empty));
    }

    /// <summary>
    /// Whether a JSON object has the key; false for anything that is not an object.
    /// </summary>
    public static bool ContainsKey(JsonData data, string key)
    {
        if (data == null || key == null || !data.IsObject)
        {
            return false;
        }
        return ((IDictionary)data).Contains(key);
    }
}
