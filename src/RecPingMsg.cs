/*
 * Wraps an incoming ping as an empty RecPing. The payload is never read, so only the type name
 * carries meaning.
 */
using UnityEngine;

public class RecPingMsg : SocketMsgBase
{
    public RecPing RecPing;
    public RecPingMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
    {
        RecPing = new RecPing();

        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecPing>(MsgType.ToString(), RecPing);
    }
}
