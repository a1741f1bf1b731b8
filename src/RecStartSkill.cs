/*
 * Parses a skill-start message. BuildMessage reads six slots in fixed order (user, character,
 * skill, the two positions and the flip flag), converting each to its field's type. It then calls
 * the base and returns this.
 */
using System.Collections.Generic;

/// <summary>
/// 收到开始释放技能（参数同ReqStartSkill：0 UserId，1 CharId，2 SkillId，3 PosX，4 PosY，5 Flipped）
/// </summary>
public class RecStartSkill : MsgBase {
    public int UserId;
    public int CharId;
    public int SkillId;
    public short PosX;
    public short PosY;
    /// <summary>
    /// 1为翻转
    /// </summary>
    public byte Flipped;

    public RecStartSkill()
    {
        _msgType = MSG_TYPE.REC_START_SKILL;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = System.Convert.ToInt32(param[0]);
        CharId = System.Convert.ToInt32(param[1]);
        SkillId = System.Convert.ToInt32(param[2]);
        // ToInt16 throws when a position leaves -32768..32767, and ToByte throws for a flag
        // outside 0..255.
        PosX = System.Convert.ToInt16(param[3]);
        PosY = System.Convert.ToInt16(param[4]);
        Flipped = System.Convert.ToByte(param[5]);
        base.BuildMessage (param);
        return this;
    }
}
