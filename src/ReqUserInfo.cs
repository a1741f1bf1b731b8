/*
 * User-info request: two ints, then Channel marshalled inline in a fixed 32-character field.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqUserInfo
{
	public int UserId;
	public int ServerId;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string Channel;
};
