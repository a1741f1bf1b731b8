/// <summary>
/// 进入房间
/// </summary>
public class RecJoinRoom : MsgBase {
    /// <summary>
    /// Only sets the type and direction; this message has no payload fields.
    /// </summary>
    public RecJoinRoom()
    {
        _msgType = MSG_TYPE.REC_JOIN_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }
}
