/*
 * Parses a match reply. The only slot, 0, becomes MatchResult; the dictionary then goes to the
 * base and the same instance is returned.
 */
using System.Collections.Generic;

/// <summary>
/// 匹配结果（参数：0 MatchResult）
/// </summary>
public class RecMatchResult : MsgBase {
    /// <summary>
    /// 0匹配失败，1匹配成功
    /// </summary>
    public byte MatchResult;

    public RecMatchResult()
    {
        _msgType = MSG_TYPE.REC_MATCH_RESULT;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        MatchResult = System.Convert.ToByte(param[0]);
        base.BuildMessage (param);
        return this;
    }
}
