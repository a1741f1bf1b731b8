/*
 * Holds one server entry, filled by Parse from a record in this order: id, IP as an int, 16-bit
 * port, flag, online count, then a name read with length 32.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SocketServerInfo
{
    public int ServerId;
    public int ServerIP;
    public ushort ServerPort;
    public int ServerFlag;
    public int ServerOnlineCount;
    public string serverName;

    public SocketServerInfo ()
	{

	}

    public void Parse(byte [] data)
    {
        ushort index = 0;
        // Each field is read only if enough bytes remain from the current offset, and the offset
        // advances only after a read. With a short record, a skipped field's bytes can therefore
        // be read by a later field of smaller size, and unread fields keep their earlier values.
        if (data.Length >= index + MemoryTools.Int32_Scale)
        {
            ServerId = BitConverter.ToInt32(data, index);
            index += MemoryTools.Int32_Scale;
        }
        if (data.Length >= index + MemoryTools.Int32_Scale)
        {
            ServerIP = BitConverter.ToInt32(data, index);
            index += MemoryTools.Int32_Scale;
        }
        if (data.Length >= index + MemoryTools.UShort_Scale)
        {
            ServerPort = BitConverter.ToUInt16(data, index);
            index += MemoryTools.UShort_Scale;
        }
        if (data.Length >= index + MemoryTools.Int32_Scale)
        {
            ServerFlag = BitConverter.ToInt32(data, index);
            index += MemoryTools.Int32_Scale;
        }
        if (data.Length >= index + MemoryTools.Int32_Scale)
        {
            ServerOnlineCount = BitConverter.ToInt32(data, index);
            index += MemoryTools.Int32_Scale;
        }
        if (data.Length >= index + 32)
        {
            serverName = MemoryTools.ToString(data, index, 32);
            index += 32;
        }

        string str = MemoryTools.IntToString(ServerIP);
    }


}
