/*
 * Incoming REC_ADD_BUFF message. BuildMessage converts keys 0 to 2 of the parameter dictionary to
 * ints and casts key 3 to string, then runs the base step and returns itself.
 */
using System.Collections.Generic;

/// <summary>
/// 收到给某个角色加buff（参数：0 UserId，1 CharacterId，2 BuffType，3 BuffParam）
/// </summary>
public class RecAddBuff : MsgBase {
    public int UserId;
    public int CharacterId;
    public int BuffType;
    public string BuffParam;

    public RecAddBuff()
    {
        _msgType = MSG_TYPE.REC_ADD_BUFF;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = System.Convert.ToInt32(param[0]);
        CharacterId = System.Convert.ToInt32(param[1]);
        BuffType = System.Convert.ToInt32(param[2]);
        BuffParam = (string)(param[3]);
        base.BuildMessage (param);
        return this;
    }
}
