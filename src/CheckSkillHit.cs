/*
 * Fires a linked skill once the controller has recorded that an attack landed. Check only reads
 * the controller's hit flag. OnAddCheck can clear that flag first, so only hits after the check
 * was added count.
 */
using UnityEngine;

/// <summary>
/// 命中判定
/// </summary>
public sealed class CheckSkillHit : CheckParamBase
{
    /// <summary>
    /// When true, an earlier hit cached on the controller is cleared on add and cannot satisfy this
    /// check.
    /// </summary>
    private bool m_CleanAtkBuff;

    public CheckSkillHit(CheckController controller, string param) : base(controller, param)
    {
    }

    public override CheckType CheckParamType
    {
        get { return CheckType.SkillHit; }
    }

    public bool CleanAtkBuff
    {
        get { return m_CleanAtkBuff; }
        set { m_CleanAtkBuff = value; }
    }

    protected override bool Parse(string param)
    {
        if (!base.Parse(param))
        {
            return false;
        }

        if (m_ParamArr.Length < 5)
        {
            Debug.LogError(string.Format("配置格式不正确: {0}", param));
            return false;
        }

        bool.TryParse(m_ParamArr[4], out m_CleanAtkBuff);
        return true;
    }

    public override void OnAddCheck()
    {
        base.OnAddCheck();
        // Without this reset, a hit cached before the check was added can pass the check right
        // away.
        if (m_CleanAtkBuff)
        {
            m_Controller.SkillHitCache = false;
        }
    }

    public override bool Check()
    {
        return m_Controller.SkillHitCache;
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

        // The current skill is ended before the linked skill starts, as in the other checks.
        ch.SkillCtrl.EndSkill();
        ch.SkillCtrl.TriggerSkill(SkillID, ch.Flipped, null, LinkRate);
        return true;
    }

}
