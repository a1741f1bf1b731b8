/*
 * Splits a server-list payload into one SocketServerInfo per record and publishes the list with
 * its count. The payload is a 16-bit count followed by fixed-size records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecServerListMsg : SocketMsgBase
{
    public RecServerList RecServerList;
    public RecServerListMsg(byte[] data, SOCKET_MSG_TYPE msgType):base()
    {
        RecServerList = new RecServerList();
        ushort serverCount = BitConverter.ToUInt16(data, 0);
        // Each record is 4*4 + 2 + 32 = 50 bytes, which covers the fields that
        // SocketServerInfo.Parse reads.
        ushort length = sizeof(int) * 4 + sizeof(ushort) + 32;

        List<List<byte>> serverLists = new List<List<byte>> ();
        List<SocketServerInfo> serverInfos = new List<SocketServerInfo>();

        for (int i = 0; i < serverCount; i++)
        {
            serverInfos.Add(new SocketServerInfo());
            serverLists.Add(new List<byte>());
        }

        // Byte j belongs to record (j - 2) / 50, so j = 52 starts record 1. Bytes past serverCount
        // records are dropped, and a payload that is too short leaves the trailing records partly
        // empty.
        for (int j =2; j<data.Length; j++) {
            int n = (j - 2) / length;
            if (serverCount > n)
            {
                serverLists[n].Add(data[j]);
            }
        }

        for (int j = 0; j < serverLists.Count; j++)
        {
            serverInfos[j].Parse(serverLists[j].ToArray());
        }

        RecServerList.ServerCount = serverCount;
        RecServerList.ServerInfos = serverInfos;
        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecServerList>(MsgType.ToString(), RecServerList);
    }
}
