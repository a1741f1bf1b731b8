using UnityEngine;
using DG.Tweening;


public class BroadcastTip
{
    /// <summary>
    /// 表示广播优先级
    /// </summary>
    public BroadcastTipPriority priority;
    /// <summary>
    /// 表示可以广播的次数
    /// </summary>
    public int showTimes;
    /// <summary>
    /// 表示广播的内容
    /// </summary>
    public string content;
    /// <summary>
    /// 表示广播时间
    /// </summary>
    public float spawnTime;
	/// <summary>
	/// 广播间隔时间
	/// </summary>
	public int intervalTime;

    public BroadcastTip(string content, BroadcastTipPriority priority, int showTimes = 1, int intervalTime = 0)
    {
        this.content = content;
        this.priority = priority;
        this.showTimes = showTimes;
		this.intervalTime = intervalTime;
        // Stamped with realtimeSinceStartup, which ignores time scale and keeps running while the
        // game is paused.
        this.spawnTime = Time.realtimeSinceStartup;
    }
}
