using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using PG;

/// <summary>
/// Byte and text helpers: socket payload fields (fixed-size strings, packed structs, IPv4 ints),
/// the coded form of player names kept in saves and prefs, and editor table files.
/// </summary>
public static class MemoryTools
{
    /// <summary> Bytes of an int32 field in a socket payload. </summary>
    public const int Int32_Scale = 4;
    /// <summary> Bytes of a ushort field in a socket payload. </summary>
    public const int UShort_Scale = 2;

    private static readonly UTF8Encoding _strictUtf8 = new UTF8Encoding(false, true);

    #region 名字编码
    /// <summary>
    /// 编码: a player name as stored in the save and in prefs, Base64 of its UTF-8 bytes.
    /// </summary>
    public static string bianma(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(name));
    }

    /// <summary>
    /// 解码: back from bianma's form. Text that is not in that form (a plain name from an older
    /// save) comes back unchanged.
    /// </summary>
    public static string jiema(string coded)
    {
        if (string.IsNullOrEmpty(coded))
        {
            return string.Empty;
        }
        try
        {
            string name = _strictUtf8.GetString(Convert.FromBase64String(coded));
            if (bianma(name) == coded)
            {
                return name;
            }
        }
        catch (FormatException)
        {
        }
        catch (ArgumentException)
        {
        }
        return coded;
    }
    #endregion

    #region 字节
    /// <summary>
    /// A fixed-size text field: length bytes from index, UTF-8, ending at the first zero byte.
    /// </summary>
    public static string ToString(byte[] data, int index, int length)
    {
        if (data == null || index < 0 || index >= data.Length || length <= 0)
        {
            return string.Empty;
        }
        int count = Math.Min(length, data.Length - index);
        int end = Array.IndexOf(data, (byte)0, index, count);
        if (end >= 0)
        {
            count = end - index;
        }
        return Encoding.UTF8.GetString(data, index, count);
    }

    /// <summary>
    /// An IPv4 address read as a little-endian int from network-order bytes, as dotted text.
    /// </summary>
    public static string IntToString(int ip)
    {
        return string.Format("{0}.{1}.{2}.{3}", ip & 0xFF, (ip >> 8) & 0xFF, (ip >> 16) & 0xFF, (ip >> 24) & 0xFF);
    }

    /// <summary>
    /// Reads a payload laid out as the struct type (sequential layout, Pack 1). Bytes missing at
    /// the end read as zero.
    /// </summary>
    public static object BytesToStruct(byte[] bytes, Type type)
    {
        int size = Marshal.SizeOf(type);
        byte[] buffer = new byte[size];
        if (bytes != null)
        {
            Buffer.BlockCopy(bytes, 0, buffer, 0, Math.Min(size, bytes.Length));
        }
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.Copy(buffer, 0, ptr, size);
            return Marshal.PtrToStructure(ptr, type);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }
    #endregion

    #region 编辑器表
    /// <summary>
    /// Fills data from one table line already split into cells.
    /// </summary>
    public static void ParseData<T>(T data, string[] cells) where T : IClassInit<T>
    {
        if (data == null || cells == null)
        {
            return;
        }
        data.Init(string.Join(",", cells));
    }

    /// <summary>
    /// Empty text when the file does not exist.
    /// </summary>
    public static string ReadFile(string path)
    {
        if (!File.Exists(path))
        {
            PGDebug.LogError("MemoryTools.ReadFile: no file " + path);
            return string.Empty;
        }
        return File.ReadAllText(path, Encoding.UTF8);
    }

    public static void WriteFile(string path, string content)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(path, content ?? string.Empty, new UTF8Encoding(false));
    }
    #endregion
}
