/*
 * Builds a typed message object from a raw socket payload and has it announce itself. The message
 * type picks the wrapper class, and that class's constructor decodes the bytes before Broadcast is
 * called. Types not listed here are dropped silently, with no object created.
 */
using UnityEngine;


public class BytesToMsg
{
    /// <summary>
    /// Decoding runs inside each constructor, so for the types that read the payload, a payload too
    /// short for that type's layout throws before Broadcast is reached.
    /// </summary>
    public static void BroadcastMsg(SOCKET_MSG_TYPE msgType, byte[] data)
    {
        if (msgType == SOCKET_MSG_TYPE.REC_LOGIN_RESULT)
        {
            SocketMsgBase msg = new RecLoginResultMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REC_SERVER_LIST)
        {
            SocketMsgBase msg = new RecServerListMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REC_LOGIN_GAME_SERVER_RESULT)
        {
            SocketMsgBase msg = new RecLoginGameServerResultMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REQ_PING)
        {
            SocketMsgBase msg = new ReqPingMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REC_PING)
        {
            SocketMsgBase msg = new RecPingMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REQ_BROADCAST_HORN)
        {
            SocketMsgBase msg = new ReqBroadcastHornMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REC_BROADCAST_HORN)
        {
            SocketMsgBase msg = new RecBroadcastHornMsg(data, msgType);
            msg.Broadcast();
        }
        else if (msgType == SOCKET_MSG_TYPE.REQ_USER_INFO)
        {
            SocketMsgBase msg = new ReqUserInfoMsg(data, msgType);
            msg.Broadcast();
        }
    }
}
