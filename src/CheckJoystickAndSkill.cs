/*
 * Passes when the current skill key, and optionally the joystick direction, match any configured
 * entry, then chains into the configured skill. Parse adds fields 4 to 6 to the base format: a
 * clean-key flag, ';'-separated entries written as key&dir, and a clean-press flag. OnAddCheck can
 * reset buffered input so that presses made before the check existed don't count. Trigger ends the
 * current skill and starts SkillID, passing LinkRate as its animNormalizedTime argument.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using PG;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
/// <summary>
/// 摇杆加技能按键的检测
/// </summary>
public sealed class CheckJoystickAndSkill : CheckParamBase
{
    public CheckJoystickAndSkill(CheckController controller, string param) : base(controller, param)
    {
    }

    /// <summary>
    /// 检测类型
    /// </summary>
    public override CheckType CheckParamType
    {
        get { return CheckType.JoystickAndSkillBtn; }
    }

    /// <summary>
    /// 是否需要每帧检测
    /// </summary>
    public override bool NeedCheckOnUpdate
    {
        get { return true; }
    }

    /// <summary>
    /// 清理按键buff
    /// </summary>
    private bool m_CleanKeyBuff;

    /// <summary>
    /// 清理按键buff
    /// </summary>
    public bool CleanKeyBuff
    {
        get { return m_CleanKeyBuff; }
        set { m_CleanKeyBuff = value; }
    }

    /// <summary>
    /// 技能键组合列表
    /// </summary>
    private List<DirKeyTuple> m_DirKeyLst;

    /// <summary>
    /// 技能键组合列表
    /// </summary>
    public List<DirKeyTuple> DirKeyLst
    {
        get { return m_DirKeyLst; }
        set { m_DirKeyLst = value; }
    }

    /// <summary>
    /// 清理技能按键按压状态
    /// </summary>
    private bool m_CleanPressBuff;

    /// <summary>
    /// 清理技能按键按压状态
    /// </summary>
    public bool CleanPressBuff
    {
        get { return m_CleanPressBuff; }
        set { m_CleanPressBuff = value; }
    }
  
    /// <summary>
    /// These are the key indices accepted by an entry whose key is -1.
    /// </summary>
    private int[] AnyKeyWithReverseOne = new int[] { 0, 1, 2, 3 };
    /// <summary>
    /// 解析方法
    /// </summary>
    /// <param name="param"></param>
    protected override bool Parse(string param)
    {
        if (!base.Parse(param))
        {
            return false;
        }
        if (m_DirKeyLst == null)
        {
            m_DirKeyLst = new List<DirKeyTuple>();
        }
        m_DirKeyLst.Clear();
        // At least seven fields are required. Example: "5|1002|0.3|false|true|1;-1|false" gives
        // priority 5, skill 1002, not delayed, clean keys on, entries for key 1 and for any key
        // (both with no direction), and clean press off.
        if (m_ParamArr.Length < 7)
        {
            Debug.LogError(string.Format("配置格式不正确: {0}", param));
            return false;
        }
        // Unparseable text leaves the flag false.
        bool.TryParse(m_ParamArr[4], out m_CleanKeyBuff);
        string[] dirKeyArrLst = m_ParamArr[5].Split(';');
        for (int i = 0, count = dirKeyArrLst.Length; i < count; i++)
        {
            // Without '&' the direction stays None. An unparseable key becomes 0, which is itself
            // a real key index.
            string[] dirKeyArr = dirKeyArrLst[i].Split('&');
            DirKeyTuple dirKey;
            dirKey = new DirKeyTuple();
            int keyidx = 0;
            JoystickDir vjsDir = JoystickDir.None;
            int.TryParse(dirKeyArr[0], out keyidx);
            if (dirKeyArr.Length == 2)
            {
                // None is passed as the fallback when the direction text can't be parsed.
                EnumUtil.TryParse(dirKeyArr[1], out vjsDir, JoystickDir.None);
            }
            dirKey.KeyIdx = keyidx;
            dirKey.VjsDir = vjsDir;
            m_DirKeyLst.Add(dirKey);
        }

        bool.TryParse(m_ParamArr[6], out m_CleanPressBuff);
        return true;
    }

    /// <summary>
    /// 添加检测时响应
    /// </summary>
    public override void OnAddCheck()
    {
        // Nothing is reset unless the clean-key flag is set.
        if (CleanKeyBuff)
        {
            VirtualJoystick.CurJoystickMoveDir = JoystickDir.None;
            // If a skill key is still held and clean press is off, the key falls back to the
            // normal index, so the held key keeps counting. Otherwise both the key and the
            // pressing state are dropped.
            if(ProxySkill.Instance.PressingSkill && !m_CleanPressBuff)
            {
                BattleSkillBtn.CurSkillIdx = BattleSkillBtn.NORMAL_KEY_INDEX;
            }
            else
            {
                BattleSkillBtn.CurSkillIdx = BattleSkillBtn.NONE_KEY_INDEX;
                ProxySkill.Instance.PressingSkill = false;
            }
        }
    }

    /// <summary>
    /// 检测
    /// </summary>
    /// <returns></returns>
    public override bool Check()
    {
        PGDebug.LogError("检测条件 ===== skill");
        if (m_DirKeyLst == null)
        {
            return false;
        }

        //判断技能键和摇杆方向
        DirKeyTuple dirKey;
        for (int i = 0, count = m_DirKeyLst.Count; i < count; i++)
        {
            dirKey = m_DirKeyLst[i];
            // A key of -1 acts as a wildcard over the indices 0 to 3.
            if (dirKey.KeyIdx != -1)
            {
                if (dirKey.KeyIdx != BattleSkillBtn.CurSkillIdx)
                {
                    continue;
                }
            }
            else
            {
               
                if (!AnyKeyWithReverseOne.Contains(BattleSkillBtn.CurSkillIdx))
                {
                    continue;
                }
            }

            if (dirKey.VjsDir != JoystickDir.None)
            {
                // The current direction must contain every bit of the configured direction, so a
                // combined direction satisfies each of its parts.
                if ((VirtualJoystick.CurJoystickMoveDir & dirKey.VjsDir) != dirKey.VjsDir)
                {
                    continue;
                }
            }
            PGDebug.LogErrorFormat("按键检测成功: 技能ID：{0}\t帧数:{1}", SkillID.ToString(), Time.frameCount.ToString());
            // Entries are alternatives, and the first one that matches passes the check.
            return true;
        }

        return false;
    }

    /// <summary>
    /// 触发检测
    /// </summary>
    /// <returns></returns>
    public override bool Trigger()
    {
        // The base gate refuses while the character has a hit behavior, and ends the normal skill
        // link otherwise.
        if (!base.Trigger())
        {
            return false;
        }

        CharacterBase skillOwner = Contrller.Character;
        if (skillOwner == null || skillOwner.AnimaCtrl == null || skillOwner.SkillCtrl == null)
        {
            return false;
        }

        //技能打击逻辑
        skillOwner.SkillCtrl.EndSkill(false);
        // The current skill is ended first, and the new skill keeps the character's current
        // facing.
        skillOwner.SkillCtrl.TriggerSkill(SkillID, skillOwner.Flipped, animNormalizedTime: LinkRate);
        return true;
    }
}
