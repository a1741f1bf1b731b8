/*
 * Base for check parameters. The constructor keeps the controller and parses a '|'-separated
 * string into priority, skill ID, link rate and delay flag, keeping the split array for
 * subclasses. Check never passes by default, and Trigger is the shared gate that subclasses call
 * first. OnAddCheck and OnRemoveCheck are empty hooks that CheckController calls as checks are
 * registered and removed.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using PG;
using UnityEngine;
using System;
/// <summary>
/// 检测参数基类
/// </summary>
public class CheckParamBase
{
    /// <summary>
    /// 构造函数,参数字符串格式如下：优先级|技能ID|倍速|延迟触发(true或false)|额外参数
    /// </summary>
    public CheckParamBase(CheckController controller, string param)
    {
        m_Controller = controller;
        // Parse is virtual, so a subclass override runs here, before the subclass constructor body
        // (its field initializers have already run). The result is ignored: on failure the object
        // is still built, holding defaults.
        Parse(param);
    }
    /// <summary>
    /// 检测类型
    /// </summary>
    public virtual CheckType CheckParamType
    {
        // The factory never builds this base type.
        get { return CheckType.None; }
    }

    /// <summary>
    /// 是否需要每帧检测
    /// </summary>
    public virtual bool NeedCheckOnUpdate
    {
        get { return true; }
    }

    /// <summary>
    /// 优先级
    /// </summary>
    protected int m_Priority;
    /// <summary>
    /// 优先级
    /// </summary>
    public int Priority
    {
        get { return m_Priority; }
        set { m_Priority = value; }
    }

    /// <summary>
    /// SkillID
    /// </summary>
    protected int m_SkillID;

    /// <summary>
    /// SkillID
    /// </summary>
    public int SkillID
    {
        get { return m_SkillID; }
        set { m_SkillID = value; }
    }

    /// <summary>
    /// 技能倍速
    /// </summary>
    protected float m_LinkRate;

    /// <summary>
    /// 技能倍速
    /// </summary>
    public float LinkRate
    {
        get { return m_LinkRate; }
        set { m_LinkRate = value; }
    }

    /// <summary>
    /// 是否延迟触发
    /// </summary>
    protected bool m_NeedDelayExecute;

    /// <summary>
    /// 是否延迟触发
    /// </summary>
    public bool NeedDelayExecute
    {
        get { return m_NeedDelayExecute; }
        set { m_NeedDelayExecute = value; }
    }

    /// <summary>
    /// 控制器
    /// </summary>
    protected CheckController m_Controller;

    public CheckController Contrller
    {
        get { return m_Controller; }
    }

    /// <summary>
    /// 参数数组
    /// </summary>
    protected string[] m_ParamArr;


    /// <summary>
    /// 解析参数
    /// </summary>
    /// <param name="param"></param>
    protected virtual bool Parse(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("检测条件为空");
            return false;
        }

        m_ParamArr = param.Split('|');
        // With fewer than four fields the method returns false, though m_ParamArr still holds the
        // split array.
        if (m_ParamArr.Length < 4)
        {
            Debug.LogError(string.Format("检测参数配置不正确:{0}", param));
            return false;
        }
        // Unparseable fields become 0 or false: "3|abc|x|yes" gives priority 3, skill 0, rate 0
        // and no delay.
        int.TryParse(m_ParamArr[0], out m_Priority);
        int.TryParse(m_ParamArr[1], out m_SkillID);
        float.TryParse(m_ParamArr[2], out m_LinkRate);
        bool.TryParse(m_ParamArr[3], out m_NeedDelayExecute);

        
        return true;
    }
    
    /// <summary>
    /// 添加检测时响应
    /// </summary>
    public virtual void OnAddCheck()
    {

    }

    /// <summary>
    /// 删除检测时响应
    /// </summary>
    public virtual void OnRemoveCheck()
    {

    }

    /// <summary>
    /// 检测
    /// </summary>
    /// <returns></returns>
    public virtual bool Check()
    {
        return false;
    }

    /// <summary>
    /// 触发检测
    /// </summary>
    /// <returns></returns>
    public virtual bool Trigger()
    {
        if (m_Controller == null)
        {
            return false;
        }

        // No chaining is allowed while the character has a hit behavior.
        if (m_Controller.Character != null && m_Controller.Character.CurHitBehavior != null) //如果正处于技能飘空状态不能连招
        {
            return false;
        }
        // With no character the gate still returns true, leaving subclasses to check the owner.
        if (m_Controller.Character != null)
        {
            // This side effect happens even if a subclass's own later check then fails its
            // Trigger.
            m_Controller.Character.SkillCtrl.EndNormalSkillLink(); 
        }
        return true;
    }
}
