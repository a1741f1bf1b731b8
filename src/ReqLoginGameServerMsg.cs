/*
 * Creates an empty game-server login request and records its type, without reading the payload.
 * Broadcast is inherited, so it goes to ProxySocket.
 */
using UnityEngine;

//请求登陆游戏结果消息
public class ReqLoginGameServerMsg : SocketMsgBase {

    public ReqLoginGameServer ReqLoginGameServer;

    public ReqLoginGameServerMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
	{
		ReqLoginGameServer = new ReqLoginGameServer ();
	    MsgType = msgType;
    }
}
