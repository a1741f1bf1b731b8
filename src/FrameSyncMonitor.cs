using UnityEngine;
using PG;

/// <summary>
/// 帧同步监控器
/// </summary>
public class FrameSyncMonitor : MonoBehaviour
{
    //单例
    public static FrameSyncMonitor Instance;

    /// <summary>
    /// 帧同步时间计时器（越大计算的频率越高）
    /// </summary>
    private float _frameSyncTiming;

    /// <summary>
    /// 帧同步时间
    /// </summary>
    private float _frameSyncTime;
    /// <summary>
    /// Each Awake overwrites Instance, so the last monitor to wake is the one reachable.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }
}
