/*
 * Damage-settlement message with fourteen slots, 0 to 13, in field order. SendMessage packs the
 * fields and turns the passive-skill list into an int array. BuildMessage reads the same slots
 * back with Convert calls and rebuilds the list from that array, so the two methods must keep
 * identical slot numbers.
 */
using System.Collections.Generic;

/// <summary>
/// 请求结算一次伤害（参数0-13按字段顺序，被动技能类型为int数组）
/// </summary>
public class ReqCharAttack : MsgBase {
    public int DamageUserId;
    public int DamageCharId;
    public int AttackUserId;
    public int AttackCharId;
    public int SkillId;
    public int SkillCompId;
    public int DamageValue;
    public byte AttackBreakEndure;
    /// <summary>
    /// Starts empty so the list can be filled or sent without extra setup.
    /// </summary>
    public List<PassiveSkillType> PassiveSkillTypes = new List<PassiveSkillType>();
    public short AttackPosX;
    public short AttackPosY;
    public short DamagePosX;
    public short DamagePosY;
    public long DamageCurHealth;

    public ReqCharAttack()
    {
        _msgType = MSG_TYPE.REQ_CHAR_ATTACK;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        DamageUserId = System.Convert.ToInt32(param[0]);
        DamageCharId = System.Convert.ToInt32(param[1]);
        AttackUserId = System.Convert.ToInt32(param[2]);
        AttackCharId = System.Convert.ToInt32(param[3]);
        SkillId = System.Convert.ToInt32(param[4]);
        SkillCompId = System.Convert.ToInt32(param[5]);
        DamageValue = System.Convert.ToInt32(param[6]);
        AttackBreakEndure = System.Convert.ToByte(param[7]);
        // The list is replaced, not appended to, so a reused instance holds only the types just
        // received.
        PassiveSkillTypes = new List<PassiveSkillType>();
        // Slot 8 must be an int array; a null slot makes the foreach throw, and any other type
        // makes the cast throw.
        foreach (int type in (int[])(param[8]))
        {
            PassiveSkillTypes.Add((PassiveSkillType)type);
        }
        AttackPosX = System.Convert.ToInt16(param[9]);
        AttackPosY = System.Convert.ToInt16(param[10]);
        DamagePosX = System.Convert.ToInt16(param[11]);
        DamagePosY = System.Convert.ToInt16(param[12]);
        // Read as a long, so health values beyond int range survive the round trip.
        DamageCurHealth = System.Convert.ToInt64(param[13]);
        base.BuildMessage (param);
        return this;
    }

    public override void SendMessage ()
    {
        // A null passive list is sent as an empty array; a two-entry list becomes a two-element
        // int array of the enum values.
        Dictionary<byte,object> parameters = new Dictionary<byte, object>();
        parameters.Add(0,DamageUserId);
        parameters.Add(1,DamageCharId);
        parameters.Add(2,AttackUserId);
        parameters.Add(3,AttackCharId);
        parameters.Add(4,SkillId);
        parameters.Add(5,SkillCompId);
        parameters.Add(6,DamageValue);
        parameters.Add(7,AttackBreakEndure);
        // 被动技能类型以int数组发送
        parameters.Add(8,PassiveSkillTypes == null ? new int[0] : PassiveSkillTypes.ConvertAll(t => (int)t).ToArray());
        parameters.Add(9,AttackPosX);
        parameters.Add(10,AttackPosY);
        parameters.Add(11,DamagePosX);
        parameters.Add(12,DamagePosY);
        parameters.Add(13,DamageCurHealth);
        SendMessage(parameters);
    }
}
