/*
 * Keeps a TCP connection to the game server and hands its incoming messages to the rest of the
 * game in two stages. The constructor creates a MyNetTcpClient and connects it at once. Update
 * drains packets from the inherited GetPacket queue. A connection-accepted packet only picks up
 * the pending NetSendToServer callback. Every other packet has its ID split off and is queued as a
 * type and payload pair. UpdateMsg, called each frame, then passes each pair to
 * BytesToMsg.BroadcastMsg and runs the stored callback once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityNetwork;
using PG;


public class NetReceiveFormServer : NetworkManager
{
    private MyNetTcpClient client;
    private Callback _callback;
    
    /// <summary>
    /// Both queues are filled together in Update and emptied together in UpdateMsg, so the nth type
    /// always belongs to the nth payload.
    /// </summary>
    Queue<SOCKET_MSG_TYPE> willBroadCastMsgList = new Queue<SOCKET_MSG_TYPE>();
    Queue<byte[]> willBroadCastBytesList = new Queue<byte[]>();

    public NetReceiveFormServer(string ipAdress, int port)
    {
        client = new MyNetTcpClient(ipAdress, port);
        // Connect blocks this constructor until the attempt completes or the client's timeout
        // passes.
        client.Connect();
    }

    public void Send(SOCKET_MSG_TYPE msgType, object obj, byte[] bytes = null)
    {
        this.client.Send(msgType, obj, bytes);
    }

    public void Close()
    {
        client.Disconnect(0);
    }

    public override void Update()
    {
        NetPacket packet = null;
        
        packet = GetPacket();
        while (packet != null)
        {
            ushort msgID = 0;
            // State packets pushed by the client carry only an ID, which is compared here against
            // ConnectState values.
            packet.TOID(out msgID);     // 获取消息ID
            if (msgID == (ushort)MessageIdentifiers.ConnectState.CONNECTION_ACCEPTED)
            {
                PGDebug.Log("链接到服务器");
                if (NetSendToServer.Callback != null)
                {
                    // The callback is kept and not run here; UpdateMsg runs it after the queued
                    // messages are broadcast.
                    _callback = NetSendToServer.Callback;
                }
            }
            else
            {
                // The first two bytes, the width of the ushort ID, are dropped; a 10-byte packet
                // gives an 8-byte payload.
                byte[] subMsg = new byte[packet._bytes.Length - 2];
                Array.Copy(packet._bytes, 2, subMsg, 0, packet._bytes.Length - 2);
                PGDebug.Log("msgtype : "+(SOCKET_MSG_TYPE)msgID + "   length : " + subMsg.Length);
                willBroadCastBytesList.Enqueue(subMsg);
                willBroadCastMsgList.Enqueue((SOCKET_MSG_TYPE)msgID);
            }
            packet = GetPacket();
        }
    }

    /// <summary>
    /// 放在update里面
    /// </summary>
    public void UpdateMsg()
    {
        if (willBroadCastMsgList.Count > 0)
        {
            // Dequeuing both queues in one call keeps them paired; the loop stops as soon as
            // either is empty.
            while ((willBroadCastMsgList != null) && (willBroadCastMsgList.Count > 0) && (willBroadCastBytesList != null && willBroadCastBytesList.Count > 0))
            {
                lock (willBroadCastMsgList)
                {
                    BytesToMsg.BroadcastMsg(willBroadCastMsgList.Dequeue(), willBroadCastBytesList.Dequeue());
                }
            }
        }
        if (_callback != null)
        {
            _callback();
            // Clearing the field makes the callback run once per accepted connection, not every
            // frame.
            _callback = null;
        }
    }

    void serverConnected()
    {
    }

    void serverConnectLost()
    {
    }

    void serverConnectFailed()
    {
    }

    public void ReConnect()
    {
        if (client != null)
        {
            client.ReConnect();
        }
    }

    public bool IsConnect()
    {
        // Returns false while no client exists, otherwise the client's socket state.
        if (client != null)
        {
            return client.IsConnect();
        }
        return false;
    }
}
