/*
 * Decodes a user-info request and publishes it under the message type's name. The user id is at
 * offset 0, the server id at offset 4, and the channel text is read from offset 8 with length 32.
 */
using System;
using UnityEngine;

public class ReqUserInfoMsg : SocketMsgBase
{
    public ReqUserInfo ReqUserInfo;
    public ReqUserInfoMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
    {
        ReqUserInfo = new ReqUserInfo();

        ReqUserInfo.UserId =  BitConverter.ToInt32(data, 0);
        ReqUserInfo.ServerId = BitConverter.ToInt32(data, 4);
        ReqUserInfo.Channel = MemoryTools.ToString(data, 8, 32);

        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<ReqUserInfo>(MsgType.ToString(), ReqUserInfo);
    }
}
