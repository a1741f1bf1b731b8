using UnityEngine;
using PG;

/// <summary>
/// 基础状态类
/// </summary>
/// <typeparam name="entity_type"></typeparam>
public class FSState<entity_type> where entity_type : MonoBehaviour
{
    /// <summary>
    /// 屏幕弹出框的显示字符
    /// </summary>
    protected string text;
    /// <summary>
    /// UI脚本样式
    /// </summary>
    private GUIStyle style;

    /// <summary>
    /// 目标对象（A状态的目标对象，可以是自己本身，也可以是B，C状态的目标对象）
    /// </summary>
    public entity_type Target;

    /// <summary>
    /// 在当前状态开始运行时调用
    /// </summary>
    public virtual void OnAwake()
    {
    }

    /// <summary>
    /// 在入口状态开始运行时调用
    /// </summary>
    public virtual void OnStart()
    {
        PGDebug.Log("初始化操作入口状态调用");
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    /// <param name="entityType"></param>
    public virtual void Enter(entity_type entityType)
    {
        // Enter, Execute and Exit all overwrite Target with the passed entity. Overrides should
        // call base to keep it current.
        this.Target = entityType;
    }

    /// <summary>
    /// 执行状态
    /// </summary>
    /// <param name="entityType"></param>
    public virtual void Execute(entity_type entityType)
    {
        this.Target = entityType;
    }

    /// <summary>
    /// 退出状态
    /// </summary>
    /// <param name="entityType"></param>
    public virtual void Exit(entity_type entityType)
    {
        this.Target = entityType;
    }


    /// <summary>
    /// 为了保证对象的继承关系只好把基础框架MonoBehaviour以下的函数复写了
    /// </summary>
    public virtual void OnEnable()
    {
        // FSState is not a MonoBehaviour, so Unity never calls these. The owning component must
        // forward its own events to the current state.
        PGDebug.Log("对象激活状态");
    }
    public virtual void OnDisable()
    {
        PGDebug.Log("对象禁用状态");
    }
    public virtual void OnDestroy()
    {
        PGDebug.Log("对象销毁状态");
    }
    public virtual void OnTriggerEnter(Collider hit)
    {
        PGDebug.Log("碰到对象的名字:" + hit.name);
    }
    public virtual void OnTriggerExit(Collider hit)
    {
        PGDebug.Log("离开对象的名字:" + hit.name);
    }
}
