/*
 * Broadcast-horn request of four ints, then Content as an inline 128-character field, packed with
 * no padding; its int order differs from RecBroadcastHorn.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqBroadcastHorn
{
	public int HornType;
	public int IntervalTime;
	public int ShowTimes;
	public int ServerId;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string Content;
}
