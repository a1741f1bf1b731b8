/*
 * Decodes a login reply whose first four bytes are a login flag, then publishes it to listeners
 * keyed by the message type's name.
 */
using System;
using UnityEngine;

//登陆平台结果消息
public class RecLoginResultMsg : SocketMsgBase {

    public RecLoginResult RecLoginResult;
    public RecLoginResultMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
    {
        RecLoginResult = new RecLoginResult();
        this.RecLoginResult.LoginFlag = System.BitConverter.ToInt32(data, 0);
        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecLoginResult>(MsgType.ToString(), RecLoginResult);
    }
}
