/*
 * Decodes a game-server login reply, with the user id at offset 0 and the result flag at offset 4,
 * and publishes it under the message type's name. It has no null check, so the payload needs at
 * least 8 bytes.
 */
using UnityEngine;

public class RecLoginGameServerResultMsg : SocketMsgBase {

    public RecLoginGameServerResult RecLoginGameServerResult;

    public RecLoginGameServerResultMsg(byte [] data, SOCKET_MSG_TYPE msgType) : base()
    {
        RecLoginGameServerResult = new RecLoginGameServerResult ();
		this.RecLoginGameServerResult.UserId = System.BitConverter.ToInt32(data, 0);
		this.RecLoginGameServerResult.ResultFlag = System.BitConverter.ToInt32(data, 4);
        MsgType = msgType;
	}

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecLoginGameServerResult>(MsgType.ToString(), RecLoginGameServerResult);
    }
}
