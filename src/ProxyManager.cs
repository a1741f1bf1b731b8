/*
 * Creates a single manager that runs the lifecycle of several proxy singletons. Init, Update and
 * End each call the matching method on those singletons in a fixed order. ProxyUser and
 * ProxySocket are given Init and Update but not End.
 */
using UnityEngine;


/// <summary>
/// Proxy类的管理类
/// </summary>
public class ProxyManager
{
    private static ProxyManager _instance;
    public static ProxyManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ProxyManager();
            return _instance;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        ProxyRoom.Instance.Init();
        ProxyUser.Instance.Init();
        ProxyCharMove.Instance.Init();
        ProxySkill.Instance.Init();
        RedPointManager.Instance.Init();
        ProxySocket.Instance.Init();
    }
    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // Update runs these in a different order from Init.
        ProxySkill.Instance.Update();
        ProxyUser.Instance.Update();
        ProxyRoom.Instance.Update();
        ProxyCharMove.Instance.Update();
        RedPointManager.Instance.Update();
        ProxySocket.Instance.Update();
    }
    /// <summary>
    /// 结束响应
    /// </summary>
    public void End()
    {
        ProxyRoom.Instance.End();
        ProxyCharMove.Instance.End();
        ProxySkill.Instance.End();
        RedPointManager.Instance.End();
    }
}
