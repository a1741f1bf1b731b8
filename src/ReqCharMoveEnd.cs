/*
 * Sends where a character stopped, using the same four-slot layout as the in-progress move
 * message. Slots 0 to 3 hold the user, the character, X and Y; SendMessage writes them and
 * BuildMessage reads them back.
 */
using System.Collections.Generic;

/// <summary>
/// 角色移动结束的位置（参数：0 UserId，1 CharId，2 PosX，3 PosY）
/// </summary>
public class ReqCharMoveEnd : MsgBase {
    public int UserId;
    public int CharId;
    /// <summary>
    /// 坐标×100
    /// </summary>
    public short PosX;
    public short PosY;

    public ReqCharMoveEnd()
    {
        _msgType = MSG_TYPE.REQ_CHAR_MOVE_END;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = System.Convert.ToInt32(param[0]);
        CharId = System.Convert.ToInt32(param[1]);
        // ToInt16 throws on out-of-range input; for example, 40000 is not wrapped into a negative
        // value.
        PosX = System.Convert.ToInt16(param[2]);
        PosY = System.Convert.ToInt16(param[3]);
        base.BuildMessage (param);
        return this;
    }

    public override void SendMessage ()
    {
        Dictionary<byte,object> parameters = new Dictionary<byte, object>();
        parameters.Add(0,UserId);
        parameters.Add(1,CharId);
        parameters.Add(2,PosX);
        parameters.Add(3,PosY);
        SendMessage(parameters);
    }
}
