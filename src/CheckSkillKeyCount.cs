/*
 * Counts presses of a skill key and fires a linked skill once the count reaches a configured
 * number. The count lives on the controller, not here. OnAddCheck sets it to zero, and other code
 * must increase it for Check to pass.
 */
using UnityEngine;

/// <summary>
/// 技能按键次数判定
/// </summary>
public class CheckSkillKeyCount : CheckParamBase
{
    /// <summary>
    /// Required number of presses; 0, including a failed parse, makes Check pass right after the
    /// check is added.
    /// </summary>
    private int m_PressCount;
    /// <summary>
    /// Key index read from config; Check itself never compares it.
    /// </summary>
    private int m_KeyIdx;

    public CheckSkillKeyCount(CheckController controller, string param) : base(controller, param)
    {
    }

    public override CheckType CheckParamType
    {
        get { return CheckType.SkillKeyCount; }
    }

    public int PressCount
    {
        get { return m_PressCount; }
    }

    public int KeyIdx
    {
        get { return m_KeyIdx; }
    }

    public override void OnAddCheck()
    {
        base.OnAddCheck();
        // This resets the controller's shared counter, so any other check reading SkillKeyCount
        // also starts from zero.
        m_Controller.SkillKeyCount = 0;
    }

    protected override bool Parse(string param)
    {
        if (!base.Parse(param))
        {
            return false;
        }

        if (m_ParamArr.Length < 6)
        {
            Debug.LogError(string.Format("配置格式不正确: {0}", param));
            return false;
        }
        // Field five is the key index and field six the press count; a bad value becomes 0.
        int.TryParse(m_ParamArr[4], out m_KeyIdx);
        int.TryParse(m_ParamArr[5], out m_PressCount);

        return true;
    }

    public override bool Check()
    {
        // Uses ≥ rather than equality, so extra presses still pass. Example: PressCount 3 passes
        // on the third press and on any later one.
        if (m_Controller.SkillKeyCount >= m_PressCount)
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
