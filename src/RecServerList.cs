/*
 * Server-list reply: a ushort count followed by a list of SocketServerInfo entries.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack= 1)]
public struct RecServerList
{
    public ushort ServerCount;
    public List<SocketServerInfo> ServerInfos;
}
