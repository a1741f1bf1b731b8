/*
 * Game-server login request: three ints, a ushort length, then PlatformInfo marshalled as an
 * inline 32-character field, all packed without padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct ReqLoginGameServer
{
    public int UserId;
    public int PlatformVersion;
    public int PlatformId;
    public ushort PlatformInfoLen;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string PlatformInfo;
}
