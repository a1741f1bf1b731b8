/*
 * Holds a character's combat stats and the hit levels used when it strikes or is struck.
 * GetHitLevel sums the skill and buff hit levels, but only while the owning character has a
 * current skill. GetBeHitLevel sums four be-hit components. Setting FloatingValue clamps it at
 * zero and, once it reaches ForceLandingValue, pins BeHitLevelFloating to 999. ResetFloatingValue
 * clears both.
 */
using UnityEngine;

/// <summary>
/// 角色的属性值
/// </summary>
[System.Serializable]
public class CharacterUnit
{
    /// <summary>
    /// GetHitLevel reads the character's SkillCtrl, so a non-null character is expected there. The
    /// FloatingValue setter does tolerate a null character.
    /// </summary>
    public CharacterUnit(CharacterBase character)
    {
        _character = character;
    }

    private CharacterBase _character;

    /// <summary>
    /// 技能命中时希望目标的受击等级
    /// </summary>
    public int HitLevleBySkill { get; set; } = 0;

    /// <summary>
    /// Buff命中时希望目标的受击等级
    /// </summary>
    public int HitLevelByBuff { get; set; } = 0;

    /// <summary>
    /// 技能产生的受击等级
    /// </summary>
    private int m_BeHitLevelBySkill = 0;

    /// <summary>
    /// 技能产生的受击等级
    /// </summary>
    public int BeHitLevelBySkill
    {
        get { return m_BeHitLevelBySkill; }
        set { m_BeHitLevelBySkill = value; }
    }

    /// <summary>
    /// Buff产生的受击等级
    /// </summary>
    private int m_BeHitLevelByBuff = 0;

    /// <summary>
    /// Buff产生的受击等级
    /// </summary>
    public int BeHitLevelByBuff
    {
        get { return m_BeHitLevelByBuff; }
        set { m_BeHitLevelByBuff = value; }
    }

    /// <summary>
    /// 角色受击等级
    /// </summary>
    private int m_BeHitLevelBase = 0;

    /// <summary>
    /// 角色受击等级
    /// </summary>
    public int BeHitLevelBase
    {
        get { return m_BeHitLevelBase; }
        set { m_BeHitLevelBase = value; }
    }

    /// <summary>
    /// 飘空产生的受击等级
    /// </summary>
    private int m_BeHitLevelFloating = 0;

    /// <summary>
    /// 飘空产生的受击等级
    /// </summary>
    public int BeHitLevelFloating
    {
        get { return m_BeHitLevelFloating; }
        set { m_BeHitLevelFloating = value; }
    }

    /// <summary>
    /// 最大血量
    /// </summary>
    public long MaxHealth = 10000L;
    /// <summary>
    /// 旧最大血量
    /// </summary>
    public long MaxOldHealth = 10000L;
    /// <summary>
    /// 攻击力
    /// </summary>
    public int Attack = 0;
    /// <summary>
    /// 防御力
    /// </summary>
    public int Defence = 0;
    /// <summary>
    /// 生命值
    /// </summary>
    public long CurHealth = 0;

    public int OldAttack = 0;//卡牌技能时使用的攻击力(这个攻击力是基础值+buff修正)

    public int Crit = 0;//暴击率
    public int CritRes = 0;//抗暴率
    public int BlockValue = 0;//格挡值
    public int Counter = 0;//反击率
    public int Block = 0;//格挡率
    public float DmgAddRate = 0f;
    public float DmgCutRate = 0f;
    public int CritDmg = 0;// 暴击加成
    public int CritDmgCut = 0;// 暴击减免
    public int GetHitLevel()
    {
        // With no current skill the attacker imposes no hit level, even if HitLevleBySkill or
        // HitLevelByBuff still hold values set earlier.
        if (_character.SkillCtrl.CurSkillData == null)
        {
            return 0;
        }
        return HitLevleBySkill + HitLevelByBuff;
    }

    public int GetBeHitLevel()
    {
        // Example: skill 1, buff 0, base 2 and floating 999 give 1002. A forced landing therefore
        // dominates every other component.
        return BeHitLevelBySkill + BeHitLevelByBuff + BeHitLevelBase + BeHitLevelFloating;
    }

    private float m_AddFlyGravity = 0f;

    public float AddFlyGravity
    {
        get { return m_AddFlyGravity; }
        set { m_AddFlyGravity = value; }
    }

    [SerializeField]
    private int m_FloatingValue; //飘空值
    public int FloatingValue
    {
        get { return m_FloatingValue; }
        set 
        {
            // Negative input is stored as 0; for example, -5 becomes 0.
            m_FloatingValue = Mathf.Max(0, value);
            // This only ever raises BeHitLevelFloating and never lowers it. With ForceLandingValue
            // 100, setting 120 gives 999, and setting 50 afterwards leaves 999 until
            // ResetFloatingValue. With ForceLandingValue at 0, any assignment triggers this.
            if (_character != null && _character.CharacterData != null &&
                m_FloatingValue >= ForceLandingValue)
            {
                BeHitLevelFloating = 999;
            }
        }
    }

    [SerializeField]
    private int m_ForceLandingValue; //强制落地的飘空值

    public int ForceLandingValue
    {
        get { return m_ForceLandingValue; }
        set { m_ForceLandingValue = value; }
    }

    //重置飘空值
    public void ResetFloatingValue()
    {
        FloatingValue = 0;
        // This must come after the assignment above. Setting FloatingValue to 0 can itself set 999
        // when ForceLandingValue is 0 or less, and this line clears it again.
        BeHitLevelFloating = 0;
    }
}
