/*
 * Game-server login reply of two ints, packed to 8 bytes with no padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct RecLoginGameServerResult
{
    public int UserId;
    public int ResultFlag;
}
