/*
 * Decodes an outgoing horn request into a ReqBroadcastHorn and publishes it under the message
 * type's name. Its field order differs from RecBroadcastHornMsg: here the interval time is at
 * offset 4 and the show count at offset 8, which is the reverse.
 */
using System;
using UnityEngine;

public class ReqBroadcastHornMsg : SocketMsgBase
{
    public ReqBroadcastHorn ReqBroadcastHorn;
    public ReqBroadcastHornMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
    {
        ReqBroadcastHorn = new ReqBroadcastHorn();

        // Offsets 0, 4, 8 and 12 are read, so at least 16 bytes are needed.
        this.ReqBroadcastHorn.HornType = BitConverter.ToInt32(data, 0);
        this.ReqBroadcastHorn.IntervalTime = BitConverter.ToInt32(data, 4);
        this.ReqBroadcastHorn.ShowTimes = BitConverter.ToInt32(data, 8);
        this.ReqBroadcastHorn.ServerId = BitConverter.ToInt32(data, 12);

        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<ReqBroadcastHorn>(MsgType.ToString(), ReqBroadcastHorn);
    }
}
