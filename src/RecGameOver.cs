/*
 * Parses the end-of-battle message. BuildMessage reads slots 0 to 4, in fixed order, into the
 * winner, the loser, the result flag and both score changes. It then hands the dictionary to the
 * base and returns this.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗结束（参数：0 WinUserId，1 LoseUserId，2 ResultFlag，3 WinAddScore，4 LoseAddScore）
/// </summary>
public class RecGameOver : MsgBase {
    public int WinUserId;
    public int LoseUserId;
    /// <summary>
    /// FightOverType
    /// </summary>
    public byte ResultFlag;
    public int WinAddScore;
    public int LoseAddScore;

    public RecGameOver()
    {
        _msgType = MSG_TYPE.REC_GAME_OVER;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        WinUserId = System.Convert.ToInt32(param[0]);
        LoseUserId = System.Convert.ToInt32(param[1]);
        // Convert.ToByte throws if the flag is outside 0..255.
        ResultFlag = System.Convert.ToByte(param[2]);
        WinAddScore = System.Convert.ToInt32(param[3]);
        LoseAddScore = System.Convert.ToInt32(param[4]);
        base.BuildMessage (param);
        return this;
    }
}
