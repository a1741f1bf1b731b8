/*
 * Buff request whose two arrays pair up by index. SendMessage packs the four fields into slots 0
 * to 3, and BuildMessage reads them back in the same order, so both methods must keep these slot
 * numbers in step.
 */
using System.Collections.Generic;

/// <summary>
/// 请求给角色加buff（参数：0 UserId数组，1 CharacterId数组，2 BuffType，3 BuffParam）
/// </summary>
public class ReqAddBuff : MsgBase {
    public int[] UserId;
    public int[] CharacterId;
    public int BuffType;
    public string BuffParam;

    public ReqAddBuff()
    {
        _msgType = MSG_TYPE.REQ_ADD_BUFF;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        // These are casts, not copies: slots 0 and 1 must already hold int arrays.
        UserId = (int[])(param[0]);
        CharacterId = (int[])(param[1]);
        BuffType = System.Convert.ToInt32(param[2]);
        BuffParam = (string)(param[3]);
        base.BuildMessage (param);
        return this;
    }

    public override void SendMessage ()
    {
        Dictionary<byte,object> parameters = new Dictionary<byte, object>();
        parameters.Add(0,UserId);
        parameters.Add(1,CharacterId);
        parameters.Add(2,BuffType);
        parameters.Add(3,BuffParam);
        SendMessage(parameters);
    }
}
