/*
 * Receives the battle line-up as four parallel int arrays taken from slots 0 to 3 by direct cast,
 * so each slot must already hold an int[]. A cast does not copy, so the arrays are kept as
 * received.
 */
using System.Collections.Generic;

/// <summary>
/// 房间准备完毕，开始战斗（参数：0 UserIds，1 CharIds，2 WeaponIds，3 SkinIds，均为int数组）
/// </summary>
public class RecStartBattle : MsgBase {
    /// <summary>
    /// 下标i的UserIds/CharIds/WeaponIds/SkinIds属于同一个出战角色
    /// </summary>
    public int[] UserIds;
    public int[] CharIds;
    public int[] WeaponIds;
    public int[] SkinIds;

    public RecStartBattle()
    {
        _msgType = MSG_TYPE.REC_START_BATTLE;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        // A null slot yields a null array; a slot of any other type makes the cast throw.
        UserIds = (int[])(param[0]);
        CharIds = (int[])(param[1]);
        WeaponIds = (int[])(param[2]);
        SkinIds = (int[])(param[3]);
        base.BuildMessage (param);
        return this;
    }
}
