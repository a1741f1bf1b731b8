/*
 * Login reply holding a single int flag, 4 bytes when marshalled.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct RecLoginResult
{
    public int LoginFlag;
}
