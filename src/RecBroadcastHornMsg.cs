/*
 * Decodes an incoming horn broadcast into a RecBroadcastHorn and publishes it under the message
 * type's name.
 */
using System;
using UnityEngine;

public class RecBroadcastHornMsg : SocketMsgBase
{
    public RecBroadcastHorn RecBroadcastHorn;
    public RecBroadcastHornMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
	{
        RecBroadcastHorn = new RecBroadcastHorn();

        MsgType = msgType;
        // A null payload still gives an empty RecBroadcastHorn with MsgType set, so Broadcast can
        // run. Otherwise the ints at offsets 0, 4 and 8 come first, then text read from offset 12
        // with length 128.
        if (data == null)
        {
            return;
        }

        RecBroadcastHorn.HornType = BitConverter.ToInt32(data, 0);
        RecBroadcastHorn.ShowTimes = BitConverter.ToInt32(data, 4);
        RecBroadcastHorn.IntervalTime = BitConverter.ToInt32(data, 8);
        RecBroadcastHorn.Content = MemoryTools.ToString(data, 12, 128);


    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecBroadcastHorn>(MsgType.ToString(), RecBroadcastHorn);
    }
}
