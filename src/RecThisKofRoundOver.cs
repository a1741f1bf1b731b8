/*
 * Parses the end of one round. Slot 0 gives the winner's user id and slot 1 the result flag. The
 * dictionary then goes to the base and this is returned.
 */
using System.Collections.Generic;

/// <summary>
/// 车轮战本轮结束（参数：0 WinUserId，1 ResultFlag）
/// </summary>
public class RecThisKofRoundOver : MsgBase {
    public int WinUserId;
    /// <summary>
    /// FightOverType
    /// </summary>
    public byte ResultFlag;

    public RecThisKofRoundOver()
    {
        _msgType = MSG_TYPE.REC_THIS_KOF_ROUND_OVER;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        WinUserId = System.Convert.ToInt32(param[0]);
        ResultFlag = System.Convert.ToByte(param[1]);
        base.BuildMessage (param);
        return this;
    }
}
