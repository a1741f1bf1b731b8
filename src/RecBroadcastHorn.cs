/*
 * Received horn message, packed with no padding, so field order sets the byte layout: ShowTimes
 * comes before IntervalTime, the reverse of ReqBroadcastHorn, and Content is an inline
 * 128-character field.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RecBroadcastHorn
{
	public int HornType;
	public int ShowTimes;
	public int IntervalTime;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string Content;
}
