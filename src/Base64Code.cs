using System;
using System.Text;

/// <summary>
/// Base64 text coding (the login save is stored this way, IsEncode = 2).
/// </summary>
public static class Base64Code
{
    public static string EncodeBase64(string source)
    {
        if (source == null)
        {
            return string.Empty;
        }
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(source));
    }

    public static string DecodeBase64(string result)
    {
        return DecodeBase64(Encoding.UTF8, result);
    }

    /// <summary>
    /// Text that is not Base64 comes back unchanged.
    /// </summary>
    public static string DecodeBase64(Encoding encoding, string result)
    {
        if (string.IsNullOrEmpty(result))
        {
            return string.Empty;
        }
        try
        {
            return encoding.GetString(Convert.FromBase64String(result));
        }
        catch (FormatException)
        {
            return result;
        }
    }
}
