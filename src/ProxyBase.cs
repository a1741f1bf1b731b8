/*
 * A module base whose Init and End bracket listener registration. The _init flag turns repeated
 * calls into no-ops, so AddListener and ReleaseListener each run once per Init/End cycle.
 * Subclasses override the hooks; Update does nothing.
 */
using UnityEngine;

/// <summary>
/// 模块的基类,模块初始化创建的类
/// </summary>
public class ProxyBase
{
    private bool _init;

    public ProxyBase()
    {
    }

    public virtual void Init()
    {
        if (_init)
        {
            return;
        }
        AddListener();
        _init = true;
    }

    public virtual void End()
    {
        if (!_init)
        {
            return;
        }
        ReleaseListener();
        _init = false;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// 添加模块的消息监听
    /// </summary>
    public virtual void AddListener()
    {
    }

    /// <summary>
    /// 释放模块的消息监听
    /// </summary>
    public virtual void ReleaseListener()
    {
    }
}
