/*
 * Creates an empty login request and ignores the payload. The inherited Broadcast hands it to
 * ProxySocket.
 */
using UnityEngine;

public class ReqLoginMsg : SocketMsgBase {

    public ReqSocketLogin ReqLogin;

	public ReqLoginMsg(byte[] data, SOCKET_MSG_TYPE msgType) : base()
    {
        ReqLogin = new ReqSocketLogin();
        MsgType = msgType;
    }
}
