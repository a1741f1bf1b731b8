/*
 * Send-only room join request. SendMessage places the JoinRoomData string alone in slot 0, and the
 * class defines no parsing of its own.
 */
using System.Collections.Generic;

/// <summary>
/// 请求进入房间
/// </summary>
public class ReqJoinRoom : MsgBase {
    public string JoinRoomData;
    public ReqJoinRoom()
    {
        _msgType = MSG_TYPE.REQ_JOIN_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add(0, JoinRoomData);
        SendMessage(parameters);
    }
}
