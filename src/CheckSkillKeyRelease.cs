/*
 * Fires a linked skill once a skill button is reported as released. KeyRelease is set to 0 when
 * the check is added. Other code sets it to 1 on release, and only that value makes Check pass.
 * Parse also reads the button index plus an optional effect name and offset. Trigger swaps the
 * running skill for the configured one.
 */
using UnityEngine;

/// <summary>
/// 技能按键释放判定
/// </summary>
public class CheckSkillKeyRelease : CheckParamBase
{
    /// <summary>
    /// Release flag: only 1 passes Check, and 0 is written on add.
    /// </summary>
    private int m_KeyRelease;
    /// <summary>
    /// Button index read from the fifth config field; a bad value becomes 0.
    /// </summary>
    private int m_CurCheckSkillBtnIndex;
    private string m_EffectResName;
    private Vector2 m_EffectOffset;

    public CheckSkillKeyRelease(CheckController controller, string param) : base(controller, param)
    {
    }

    public override CheckType CheckParamType
    {
        get { return CheckType.SkillKeyRelease; }
    }

    public int KeyRelease
    {
        get { return m_KeyRelease; }
        set { m_KeyRelease = value; }
    }

    public int CurCheckSkillBtnIndex
    {
        get { return m_CurCheckSkillBtnIndex; }
        set { m_CurCheckSkillBtnIndex = value; }
    }

    private FxBase _CreateFx(string fxName, Vector3 pos)
    {
        FxBase fx = null;
        // Nothing is created and null is returned when no effect name was configured.
        if (!string.IsNullOrEmpty(m_EffectResName))
        {
            fx = Common.CreateCharacterFx(fxName, m_Controller.Character, pos, Vector3.zero, true);
        }
        return fx;
    }

    public override void OnAddCheck()
    {
        base.OnAddCheck();
        KeyRelease = 0;
    }

    public override void OnRemoveCheck()
    {
        base.OnRemoveCheck();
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

        int.TryParse(m_ParamArr[4], out m_CurCheckSkillBtnIndex);

        // Both optional fields are reset first, so a later parse without them leaves no old values
        // behind.
        m_EffectResName = string.Empty;
        m_EffectOffset = Vector2.zero;
        if (m_ParamArr.Length > 5)
        {
            m_EffectResName = m_ParamArr[5];
        }

        if (m_ParamArr.Length > 6)
        {
            // The offset needs at least two ';'-separated floats; fewer leaves it at zero.
            float[] effOffset = Util.GetFloatArrayFromString(m_ParamArr[6], ';');
            if (effOffset != null && effOffset.Length >= 2)
            {
                m_EffectOffset = new Vector2(effOffset[0], effOffset[1]);
            }
        }

        return true;
    }

    public override bool Check()
    {
        if (m_KeyRelease == 1)
        {
            return true;
        }

        return false;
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
        ch.SkillCtrl.TriggerSkill(SkillID, ch.Flipped, null, LinkRate);
        return true;
    }

}
