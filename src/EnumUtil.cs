using System;

/// <summary>
/// Enum parsing for table and config text.
/// </summary>
public static class EnumUtil
{
    /// <summary>
    /// Parses a member name or number. On failure result is defaultValue and the answer is false.
    /// </summary>
    public static bool TryParse<T>(string value, out T result, T defaultValue = default(T)) where T : struct
    {
        if (!string.IsNullOrEmpty(value) && Enum.TryParse<T>(value.Trim(), out result))
        {
            return true;
        }
        result = defaultValue;
        return false;
    }
}
