/*
 * Receive-side mirror of ReqCharMoveEnd. BuildMessage reads slots 0 to 3 into user, character and
 * the two ×100 coordinates, hands the dictionary to the base, and returns the same instance.
 */
using System.Collections.Generic;

/// <summary>
/// 收到角色移动结束的位置（参数同ReqCharMoveEnd）
/// </summary>
public class RecCharMoveEnd : MsgBase {
    public int UserId;
    public int CharId;
    /// <summary>
    /// 坐标×100
    /// </summary>
    public short PosX;
    public short PosY;

    public RecCharMoveEnd()
    {
        _msgType = MSG_TYPE.REC_CHAR_MOVE_END;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = System.Convert.ToInt32(param[0]);
        CharId = System.Convert.ToInt32(param[1]);
        // A missing slot makes the dictionary indexer throw; an out-of-range value makes ToInt16
        // throw.
        PosX = System.Convert.ToInt16(param[2]);
        PosY = System.Convert.ToInt16(param[3]);
        base.BuildMessage (param);
        return this;
    }
}
