/*
 * Incoming REC_ATTACK message. BuildMessage fills the fields from keys 0 to 11 of the parameter
 * dictionary: CurHealth is read as a long, the two flags as bools and BreakRate as a float. Key 11
 * must be an int array, and each entry is cast to PassiveSkillType. After that the base step runs
 * and the message returns itself.
 */
using System.Collections.Generic;

/// <summary>
/// 收到掉血结果（参数：0 UserId，1 CharacterId，2 AttackUserId，3 AttackCharId，4 SkillId，5 DamageHealth，6 CurHealth，
/// 7 CommitSuicide，8 Force，9 BreakDir，10 BreakRate，11 被动技能类型int数组）
/// </summary>
public class RecAttack : MsgBase {
    /// <summary>
    /// 受击者
    /// </summary>
    public int UserId;
    public int CharacterId;
    public int AttackUserId;
    public int AttackCharId;
    public int SkillId;
    /// <summary>
    /// 血量变化（伤害为负）
    /// </summary>
    public int DamageHealth;
    public long CurHealth;
    public bool CommitSuicide;
    public bool Force;
    /// <summary>
    /// These defaults apply only until BuildMessage overwrites them from keys 9 and 10.
    /// </summary>
    public int BreakDir = 3;
    public float BreakRate = 1;
    public List<PassiveSkillType> PassiveSkillTypes = new List<PassiveSkillType>();

    public RecAttack()
    {
        _msgType = MSG_TYPE.REC_ATTACK;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = System.Convert.ToInt32(param[0]);
        CharacterId = System.Convert.ToInt32(param[1]);
        AttackUserId = System.Convert.ToInt32(param[2]);
        AttackCharId = System.Convert.ToInt32(param[3]);
        SkillId = System.Convert.ToInt32(param[4]);
        DamageHealth = System.Convert.ToInt32(param[5]);
        // Current health is read as a long, unlike the int damage value.
        CurHealth = System.Convert.ToInt64(param[6]);
        CommitSuicide = System.Convert.ToBoolean(param[7]);
        Force = System.Convert.ToBoolean(param[8]);
        BreakDir = System.Convert.ToInt32(param[9]);
        BreakRate = System.Convert.ToSingle(param[10]);
        // A new list on each build stops a reused message from keeping the previous types.
        PassiveSkillTypes = new List<PassiveSkillType>();
        foreach (int type in (int[])(param[11]))
        {
            PassiveSkillTypes.Add((PassiveSkillType)type);
        }
        base.BuildMessage (param);
        return this;
    }
}
