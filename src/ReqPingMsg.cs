/*
 * Decodes a ping request by mapping the payload onto ReqPing's memory layout, then publishes it.
 * The fresh instance is used only to supply its runtime type.
 */
using UnityEngine;

public class ReqPingMsg : SocketMsgBase
{
    public ReqPing ReqPing;
    public ReqPingMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
    {
        ReqPing = new ReqPing();
        ReqPing = (ReqPing)MemoryTools.BytesToStruct(data, ReqPing.GetType());
        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<ReqPing>(MsgType.ToString(), ReqPing);
    }
}
