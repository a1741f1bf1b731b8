/*
 * Passes while the virtual joystick is held in one of a configured set of directions. Parse turns
 * a ';'-separated list into direction values. Check compares the joystick's current direction with
 * each value in turn as bit flags. Trigger then swaps the running skill for the configured one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 持续触摸摇杆
/// </summary>
public sealed class CheckHoldJoystick : CheckParamBase
{
    /// <summary>
    /// Directions that satisfy the check, rebuilt on every Parse.
    /// </summary>
    private List<JoystickDir> m_CheckDirLst;

    public CheckHoldJoystick(CheckController controller, string param) : base(controller, param)
    {
    }

    public override CheckType CheckParamType
    {
        get { return CheckType.HoldJoystick; }
    }

    protected override bool Parse(string param)
    {
        if (!base.Parse(param))
        {
            return false;
        }

        if (m_CheckDirLst == null)
        {
            m_CheckDirLst = new List<JoystickDir>();
        }

        // Clearing first keeps directions from an earlier parse from piling up.
        m_CheckDirLst.Clear();

        if (m_ParamArr.Length < 5)
        {
            Debug.LogError(string.Format("配置格式不正确: {0}", param));
            return false;
        }

        var curDir = JoystickDir.None;
        var tempArr = m_ParamArr[4].Split(';');
        for (int i = 0, length = tempArr.Length; i < length; i++)
        {
            // An unknown direction name is logged and skipped, and parsing still succeeds; if
            // every entry is bad, the list is empty and Check never passes.
            if (!EnumUtil.TryParse<JoystickDir>(tempArr[i], out curDir))
            {
                Debug.LogError(string.Format("方向配置错误, 不存在这种枚举: {0}", tempArr[i]));
            }
            else
            {
                m_CheckDirLst.Add(curDir);
            }
        }

        return true;
    }

    public override bool Check()
    {
        // No input, reported as JoystickDir.None, fails at once, whatever directions are
        // configured.
        if (m_CheckDirLst == null || VirtualJoystick.CurJoystickMoveDir == JoystickDir.None)
        {
            return false;
        }

        for (int i = 0, length = m_CheckDirLst.Count; i < length; i++)
        {
            // Flag containment: an entry matches when all of its bits are set in the current
            // direction, so a combined current direction can satisfy a single-direction entry.
            if ((VirtualJoystick.CurJoystickMoveDir & m_CheckDirLst[i]) == m_CheckDirLst[i])
            {
                return true;
            }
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
