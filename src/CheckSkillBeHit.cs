/*
 * Tracks hits taken by the controlled character and fires a linked skill once enough hits have
 * landed within a configured horizontal distance. OnBeHit is called for each hit and records the
 * attacker, the hit count and the latest distance. Check compares these with the configured
 * limits. Trigger can turn the new skill toward the last attacker. OnAddCheck resets the counters
 * each time the check is added.
 */
using UnityEngine;

/// <summary>
/// 受击判定
/// </summary>
public class CheckSkillBeHit : CheckParamBase
{
    private bool m_BeHit;
    /// <summary>
    /// Horizontal distance of the most recent counted hit only, not the closest or an average.
    /// </summary>
    private float m_CurDistanceXFromAtkChar;
    private int m_CurBeHitCount;

    private float m_ConfigDistanceX;
    private int m_ConfigBeHitCount;
    private bool m_ConfigNeedFaceToAtkCharWhenHit;
    private bool m_ConfigNeedFaceToAtkCharWhenTriiger;

    /// <summary>
    /// Last attacker; it is set even for hits that the facing rule refuses to count.
    /// </summary>
    private CharacterBase m_CurAtkChar;

    public CheckSkillBeHit(CheckController controller, string param) : base(controller, param)
    {
    }

    public override CheckType CheckParamType
    {
        get { return CheckType.SkillBeHit; }
    }

    public bool BeHit
    {
        get { return m_BeHit; }
        set { m_BeHit = value; }
    }

    public float CurDistanceXFromAtkChar
    {
        get { return m_CurDistanceXFromAtkChar; }
        set { m_CurDistanceXFromAtkChar = value; }
    }

    public int CurBeHitCount
    {
        get { return m_CurBeHitCount; }
        set { m_CurBeHitCount = value; }
    }

    // 受击时回调
    public void OnBeHit(float distanceX, CharacterBase atkChar)
    {
        // The attacker is stored before the facing test, so Trigger can still turn toward it when
        // the hit itself is ignored.
        m_CurAtkChar = atkChar;
        // 配置了必须是自身面向攻击方才行
        if (m_ConfigNeedFaceToAtkCharWhenHit && atkChar.Flipped == m_Controller.Character.Flipped)
        {
            return;
        }

        CurBeHitCount++;
        m_CurDistanceXFromAtkChar = distanceX;
    }

    /// <summary>
    /// Fields five to eight hold the maximum distance, required hit count and the two facing
    /// switches; a field that fails to parse becomes 0 or false.
    /// </summary>
    protected override bool Parse(string param)
    {
        if (!base.Parse(param))
        {
            return false;
        }

        if (m_ParamArr.Length < 8)
        {
            Debug.LogError(string.Format("配置格式不正确: {0}", param));
            return false;
        }

        float.TryParse(m_ParamArr[4], out m_ConfigDistanceX);
        int.TryParse(m_ParamArr[5], out m_ConfigBeHitCount);
        bool.TryParse(m_ParamArr[6], out m_ConfigNeedFaceToAtkCharWhenHit);
        bool.TryParse(m_ParamArr[7], out m_ConfigNeedFaceToAtkCharWhenTriiger);

        return true;
    }

    public override void OnAddCheck()
    {
        base.OnAddCheck();
        // 重置
        CurBeHitCount = 0;
        // The last attacker is not reset here, so it can carry over from before the check was
        // added.
        CurDistanceXFromAtkChar = 0;
    }

    public override bool Check()
    {
        // Both limits must hold. Example: maximum distance 3 and count 2 pass after a second
        // counted hit landing 2.5 away, and fail if that hit lands 4 away.
        if (CurDistanceXFromAtkChar > m_ConfigDistanceX)
        {
            return false;
        }
        if (CurBeHitCount < m_ConfigBeHitCount)
        {
            return false;
        }

        return true;
    }

    public override bool Trigger()
    {
        if (!base.Trigger())
        {
            return false;
        }

        CharacterBase ch = m_Controller.Character;
        if (ch == null || ch.AnimaCtrl == null || ch.SkillCtrl == null)
        {
            return false;
        }

        ch.SkillCtrl.EndSkill();
        // Defaults to the current facing; it only changes when the turn-to-attacker option is set
        // and an attacker is known.
        bool trigerFaceRight = ch.Flipped;
        if (m_ConfigNeedFaceToAtkCharWhenTriiger && m_CurAtkChar != null)
        {
            // The value is false when the character is left of the attacker and true when right of
            // it; equal x keeps the current facing.
            if (m_Controller.Character.transform.position.x < m_CurAtkChar.transform.position.x)
            {
                trigerFaceRight = false;
            }
            else if (m_Controller.Character.transform.position.x > m_CurAtkChar.transform.position.x)
            {
                trigerFaceRight = true;
            }
        }
        ch.SkillCtrl.TriggerSkill(SkillID, trigerFaceRight, null, LinkRate);
        return true;
    }

}
