/// <summary>
/// 请求进入房间
/// </summary>
public class ReqJoinRoom : MsgBase {
    public ReqJoinRoom()
    {
        _msgType = MSG_TYPE.REQ_JOIN_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }
}
