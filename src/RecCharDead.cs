/// <summary>
/// 角色死亡
/// </summary>
public class RecCharDead : MsgBase {
    /// <summary>
    /// Only sets the message type and direction; the message has no payload fields.
    /// </summary>
    public RecCharDead()
    {
        _msgType = MSG_TYPE.REC_CHAR_DEAD;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }
}
