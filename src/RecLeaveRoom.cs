/// <summary>
/// 离开房间
/// </summary>
public class RecLeaveRoom : MsgBase {
    /// <summary>
    /// Only sets the type and direction; this message has no payload fields.
    /// </summary>
    public RecLeaveRoom()
    {
        _msgType = MSG_TYPE.REC_LEAVE_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }
}
