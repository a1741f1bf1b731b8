/*
 * Manages a character's set of checks that chain one skill into another when their conditions are
 * met. AddCheck builds a parameter object from a type and a '|'-separated string. It stores the
 * result both in a per-type dictionary and in a flat list sorted highest priority first. OnUpdate
 * scans the flat list each frame: the first switched-on check that passes either triggers at once,
 * or, if delayed, waits as CurSuccessCheck until SetCanExecute or SetTimeOver names its priority.
 * A successful trigger or a timed-out pending check clears every check. Init must run before
 * AddCheck, which reads Character.AnimaCtrl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 碰撞检测类
/// </summary>
public class CheckController
{
    /// <summary>
    /// Serves as the default value for both border ranges.
    /// </summary>
    public static Vector2 MAX_RANGE = new Vector2(10000, 10000);

    private Dictionary<CheckType, List<CheckInfo>> m_CheckInfoDic = new Dictionary<CheckType, List<CheckInfo>>();

    private List<CheckInfo> m_CheckLst = new List<CheckInfo>();

    private bool m_SkillHitCache;

    /// <summary>
    /// 该攻击是否成功命中
    /// </summary>
    public bool SkillHitCache
    {
        get { return m_SkillHitCache; }
        set { m_SkillHitCache = value; }
    }

    /// <summary>
    /// 边界范围X
    /// </summary>
    private Vector2 m_BorderRangeX = MAX_RANGE;

    /// <summary>
    /// 边界范围Y
    /// </summary>
    private Vector2 m_BorderRangeY = MAX_RANGE;

    /// <summary>
    /// 边界范围X
    /// </summary>
    public Vector2 BorderRangeX
    {
        get { return m_BorderRangeX; }
        set { m_BorderRangeX = value; }
    }

    /// <summary>
    /// 边界范围Y
    /// </summary>
    public Vector2 BorderRangeY
    {
        get { return m_BorderRangeY; }
        set { m_BorderRangeY = value; }
    }

    /// <summary>
    /// 当前触发成功的检测
    /// </summary>
    private CheckInfo m_CurSuccessCheck;

    /// <summary>
    /// 当前触发成功的检测
    /// </summary>
    public CheckInfo CurSuccessCheck
    {
        get { return m_CurSuccessCheck; }
        set { m_CurSuccessCheck = value; }
    }

    /// <summary>
    /// 角色
    /// </summary>
    private CharacterBase _character;

    /// <summary>
    /// 角色
    /// </summary>
    public CharacterBase Character
    {
        get { return _character; }
        set { _character = value; }
    }

    /// <summary>
    /// 技能组合键连按数量
    /// </summary>
    private int m_SkillKeyCount;

    public int SkillKeyCount
    {
        get { return m_SkillKeyCount; }
        set { m_SkillKeyCount = value; }
    }

    #region interface
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="character"></param>
    public void Init(CharacterBase character)
    {
        _character = character;
    }

    /// <summary>
    /// 排序方法
    /// </summary>
    /// <param name="lhs"></param>
    /// <param name="rhs"></param>
    /// <returns></returns>
    public int CompareFunc_CheckInfo(CheckInfo lhs, CheckInfo rhs)
    {
        //ID越大 权值越低
        if (lhs.Priority != rhs.Priority)
        {
            // Negating the difference puts higher priorities first: priorities 5 and 2 give -3, so
            // 5 sorts before 2.
            return -(lhs.Priority - rhs.Priority);
        }
        
        return lhs.GetHashCode() - rhs.GetHashCode();
    }
    

    /// <summary>
    /// 添加检测
    /// </summary>
    /// <param name="checkType"></param>
    /// <param name="param"></param>
    public void AddCheck(CheckType checkType, string param)
    {
        // The factory gives null only for types it has no case for. A parse failure still returns
        // an object, holding whatever fields were read.
        CheckParamBase checkParam = Singleton<CheckParamFactory>.Instance.CreateCheckParam(this, checkType, param);
        if (checkParam == null)
        {
            Debug.LogError(string.Format("无法创建类型为{0}的检测参数对象", checkType.ToString()));
            return;
        }

        //检测参数非法直接返回
        List<CheckInfo> checkInfoLst = null;
        // Within one type, priority acts as the check's identity: a second check with the same
        // priority is dropped silently, and its parameter object never gets OnAddCheck.
        if (m_CheckInfoDic.TryGetValue(checkType, out checkInfoLst))
        {
            for (int i = 0, count = checkInfoLst.Count; i < count; i++)
            {
                if (checkInfoLst[i].Priority == checkParam.Priority)
                {
                    return;
                }
            }
        }

        // Character must already be set through Init, because this dereferences
        // Character.AnimaCtrl.
        CheckInfo checkInfo = new CheckInfo(checkType, checkParam, Character.AnimaCtrl.Animator);
        if (m_CheckInfoDic.ContainsKey(checkType))
        {
            m_CheckInfoDic[checkType].Add(checkInfo);
            m_CheckInfoDic[checkType].Sort(CompareFunc_CheckInfo);
        }
        else
        {
            // A list holding a single entry needs no sort.
            m_CheckInfoDic.Add(checkType, new List<CheckInfo>());
            m_CheckInfoDic[checkType].Add(checkInfo);
        }
        m_CheckLst.Add(checkInfo);
        // Keeping the flat list sorted lets OnUpdate test higher priorities first and stop at the
        // first success.
        m_CheckLst.Sort(CompareFunc_CheckInfo);

        // This runs only after registration. For CheckJoystickAndSkill it may reset the buffered
        // joystick and skill-key input.
        checkParam.OnAddCheck();
    }

    /// <summary>
    /// 移除检测
    /// </summary>
    /// <param name="checkInfo"></param>
    public void RemoveCheck(CheckInfo checkInfo)
    {
        // The hook runs before removal. An emptied per-type list stays in the dictionary, so
        // GetCheckInfo then returns an empty list rather than null.
        checkInfo.CheckParam.OnRemoveCheck();
        m_CheckLst.Remove(checkInfo);
        if (m_CheckInfoDic.ContainsKey(checkInfo.CheckInfoType))
        {
            m_CheckInfoDic[checkInfo.CheckInfoType].Remove(checkInfo);
        }
    }

    /// <summary>
    /// 移除检测
    /// </summary>
    /// <param name="ID"></param>
    public void RemoveCheck(int ID)
    {
        if (m_CheckLst == null)
        {
            return;
        }

        CheckInfo checkInfo = null;
        // Priorities can repeat across types, so only the first match in the sorted list is
        // removed.
        for (int i = 0, count = m_CheckLst.Count; i < count; i++)
        {
            if (m_CheckLst[i].Priority == ID)
            {
                checkInfo = m_CheckLst[i];
                break;
            }
        }

        if (checkInfo != null)
        {
            RemoveCheck(checkInfo);
        }
    }

    /// <summary>
    /// 清理所有检测
    /// </summary>
    public void Clear()
    {
        // Every remaining check gets its OnRemoveCheck before the pending success and both
        // collections are dropped.
        for (int i = 0, count = m_CheckLst.Count; i < count; i++)
        {
            m_CheckLst[i].CheckParam.OnRemoveCheck();
        }
        m_CurSuccessCheck = null;
        m_CheckInfoDic.Clear();
        m_CheckLst.Clear();
    }

    /// <summary>
    /// 获取检测类型
    /// </summary>
    /// <param name="checkType"></param>
    /// <returns></returns>
    public List<CheckInfo> GetCheckInfo(CheckType checkType)
    {
        List<CheckInfo> checkInfoLst = null;
        m_CheckInfoDic.TryGetValue(checkType, out checkInfoLst);
        // Returns null when no check of this type has been added since the last Clear.
        return checkInfoLst;
    }

    /// <summary>
    /// 设置可执行
    /// </summary>
    /// <param name="ID"></param>
    public void SetCanExecute(int ID)
    {
        if (m_CheckLst == null)
        {
            return;
        }

        // If the matched check is the pending CurSuccessCheck, the next OnUpdate calls its
        // Trigger.
        for (int i = 0, count = m_CheckLst.Count; i < count; i++)
        {
            if (m_CheckLst[i].Priority == ID)
            {
                m_CheckLst[i].CanExecute = true;
                break;
            }
        }
    }

    /// <summary>
    /// 设置检测为时间结束状态
    /// </summary>
    /// <param name="ID"></param>
    public void SetTimeOver(int ID)
    {
        if (m_CheckLst == null)
        {
            return;
        }

        // A pending check marked over makes the next OnUpdate clear everything. Otherwise the
        // check is removed when a later scan reaches it.
        for (int i = 0, count = m_CheckLst.Count; i < count; i++)
        {
            if (m_CheckLst[i].Priority == ID)
            {
                m_CheckLst[i].IsOver = true;
                break;
            }
        }
    }


    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="deltaTime"></param>
    public void OnUpdate(float deltaTime)
    {
        bool needClear = false;
        List<CheckInfo> removeInfoLst = null;
        // A pending delayed check is handled first, and while it exists no other check is scanned.
        if (m_CurSuccessCheck != null)
        {
            //上一次成功的检测已经超时
            if (m_CurSuccessCheck.IsOver)
            {
                needClear = true;
            }
            //上一次延迟执行的检测可以执行了
            else if (m_CurSuccessCheck.CanExecute)
            {
                // If Trigger fails, for example while the character is in a hit behavior, the
                // check stays pending and is retried each frame until it succeeds or times out.
                if(m_CurSuccessCheck.CheckParam.Trigger())
                {
                    needClear = true;
                }
            }
        }

        //检测
        if (m_CurSuccessCheck == null)
        {
            CheckInfo checkInfo = null;
            for (int i = 0, count = m_CheckLst.Count; i < count; i++)
            {
                checkInfo = m_CheckLst[i];
                // IsSwitchOn goes false once a check passes, so each check can pass at most once.
                if (checkInfo.IsSwitchOn && checkInfo.CheckParam.NeedCheckOnUpdate
                    && checkInfo.CheckParam.Check())
                {
                    // It is switched off before triggering, so a failed Trigger is not retried.
                    // The check then waits until IsOver gets it removed.
                    checkInfo.IsSwitchOn = false;
                    if (checkInfo.CanExecute)
                    {
                        if (checkInfo.CheckParam.Trigger())
                        {
                            needClear = true;
                        }
                    }
                    else
                    {
                        // The check is delayed: it is held until SetCanExecute or SetTimeOver
                        // names its priority.
                        m_CurSuccessCheck = checkInfo;
                    }
                    // Only one check can succeed per frame. Example: priorities 3 and 1 both pass,
                    // and only 3 fires. Checks after it are neither tested nor removed this frame.
                    break;
                }
                if (checkInfo.IsOver)
                {
                    checkInfo.IsSwitchOn = false;
                    if (removeInfoLst == null)
                    {
                        removeInfoLst = new List<CheckInfo>();
                    }
                    removeInfoLst.Add(checkInfo);
                }
            }
        }

        // Pending removals are skipped when clearing, since Clear drops every check anyway.
        if (!needClear)
        {
            if (removeInfoLst != null)
            {
                for (int i = 0, count = removeInfoLst.Count; i < count; i++)
                {
                    RemoveCheck(removeInfoLst[i]);
                }
            }
        }
        else
        {
            // After a chain fires, the controller holds no checks until new ones are added.
            Clear();
        }
    }

    #endregion
}
