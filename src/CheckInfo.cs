using DG.Tweening;
using Newtonsoft.Json.Linq;
using PG;
using UnityEngine;
/// <summary>
/// 检测信息
/// </summary>
public class CheckInfo
{
    /// <summary>
    /// The animator argument is not stored. Checks that need delayed execution start with
    /// CanExecute false and wait for SetCanExecute.
    /// </summary>
    public CheckInfo(CheckType checkType, CheckParamBase checkParam, Animator animator)
    {
        CheckInfoType = checkType;
        IsSwitchOn = true;
        CheckParam = checkParam;
        m_CanExecute = !checkParam.NeedDelayExecute;
        m_IsOver = false;
        // Priority is copied once here; later changes to the param's Priority do not reach the
        // sort keys.
        Priority = checkParam.Priority;
    }

    /// <summary>
    /// 检测类型
    /// </summary>
    private CheckType m_CheckInfoType;
    /// <summary>
    /// 检测类型
    /// </summary>
    public CheckType CheckInfoType
    {
        get { return m_CheckInfoType; }
        set { m_CheckInfoType = value; }
    }

    /// <summary>
    /// 优先级
    /// </summary>
    private int m_Priority;

    /// <summary>
    /// 优先级
    /// </summary>
    public int Priority
    {
        get { return m_Priority; }
        set { m_Priority = value; }
    }

    /// <summary>
    /// 检测是否开启
    /// </summary>
    private bool m_IsSwitchOn;
    /// <summary>
    /// 检测是否开启
    /// </summary>
    public bool IsSwitchOn
    {
        get { return m_IsSwitchOn; }
        set { m_IsSwitchOn = value; }
    }

    /// <summary>
    /// 检测参数
    /// </summary>
    private CheckParamBase m_CheckParam;
    /// <summary>
    /// 检测参数
    /// </summary>
    public CheckParamBase CheckParam
    {
        get { return m_CheckParam; }
        set { m_CheckParam = value; }
    }

    /// <summary>
    /// 是否可以执行技能触发
    /// </summary>
    private bool m_CanExecute;

    /// <summary>
    /// 是否可以执行技能触发
    /// </summary>
    public bool CanExecute
    {
        get { return m_CanExecute; }
        set { m_CanExecute = value; }
    }

    /// <summary>
    /// 是否已经结束
    /// </summary>
    private bool m_IsOver;
    /// <summary>
    /// 是否已经结束
    /// </summary>
    public bool IsOver
    {
        get { return m_IsOver; }
        set { m_IsOver = value; }
    }
}
