/*
 * Holds shake-tree constants and derives the tree's progress and free-shake cooldown from the
 * logged-in user's saved tree info and the server time. Every property reads TreeInfo afresh from
 * the login record, so values follow that record. The free-shake wait length and the ShakeRule are
 * loaded on first use and then cached. InitRate copies rate data from ProxyShakeTree into the
 * rule.
 */
using Newtonsoft.Json.Linq;
using System;

/// <summary>
/// 摇摇树数据模型
/// </summary>
public class ShakeTreeDataManager : Singleton<ShakeTreeDataManager>
{
    /// <summary>
    /// 摇钱数最大值
    /// </summary>
    public const int maxShakeNumber = 200;
    /// <summary>
    /// 更多可摇次数
    /// </summary>
    public const int shakeMoreTimes = 10;

    /// <summary>
    /// 摇摇树规则模型
    /// </summary>
    private ShakeRule shakeRule;

    /// <summary>
    /// 等待的时间
    /// </summary>
    private static float staticWaitTime = 0;

    private TimeSpan span = new TimeSpan();

    private DateTime freeTime = new DateTime();

    public int MaxShakeNumber
    {
        get
        {
            return maxShakeNumber;
        }
    }

    public int ShakeMoreTimes
    {
        get
        {
            return shakeMoreTimes;
        }
    }

    public ShakeTreeSaveInfo TreeInfo
    {
        get
        {
            return ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo;
        }
    }

    public float ExpProportion
    {
        get
        {
            // This is float division because UpgradeExp is a float: Exp 50 with UpgradeExp 200
            // gives 0.25.
            return (int)TreeInfo.Exp / UpgradeExp;
        }
    }

    /// <summary>
    /// 升级所需经验
    /// </summary>
    public float UpgradeExp
    {
        get
        {
            return DataManager.GetShakeUpgradeExp((int)TreeInfo.Level);
        }
    }

    /// <summary>
    /// 服务器时间
    /// </summary>
    public DateTime ServerDT
    {
        get
        {
            return ServerTime.Instance.GetTime(true);
        }
    }

    public ShakeRule ShakeRule
    {
        get
        {
            if (shakeRule == null)
            {
                shakeRule = new ShakeRule();
            }
            return shakeRule;
        }
    }

    /// <summary>
    /// 得到自由摇的冷却时间
    /// </summary>
    public static float StaticWaitTime
    {
        get
        {
            // Zero also means "not loaded yet", so a static value of 0 is read again on every
            // access.
            if (staticWaitTime == 0)
            {
                staticWaitTime = Common.GetStaticData(StaticDataEnum.RESOURCE_SHAKETREE_FREE_TIME);
            }
            return staticWaitTime;
        }
    }
    
    /// <summary>
    /// 当前冷却时间
    /// </summary>
    public double WaitTime
    {
        // Remaining seconds are the free wait length minus the seconds since LastFreeTime, clamped
        // to 0..600. Example: a wait of 300 and a last free shake 120 s ago give 180; 400 s ago
        // gives 0.
        get
        {
            // 等待时间必须小于10分钟，有服务器创建号记录当前摇树时间的bug
            if (TreeInfo.LastFreeTime == null)
            {
                // A missing time is written back as the epoch string, so the span is decades long
                // and the result clamps to 0.
                TreeInfo.LastFreeTime = "1970-01-01 00:00:00";
            }
            freeTime = DateTime.Parse(TreeInfo.LastFreeTime);
            span = ServerDT - freeTime;
            double returnTime = ShakeTreeDataManager.StaticWaitTime - span.TotalSeconds;
            if (returnTime < 0)
            {
                returnTime = 0;
            }

            if (returnTime > 600)
            {
                returnTime = 600;
            }
            return returnTime;
        }
    }

    /// <summary>
    /// 初始化摇树上下限，在登陆后读取相关的摇树数据表
    /// </summary>
    public void InitRate()
    {
        ShakeRule.SetRate(MonoSingleton<ProxyShakeTree>.instance.Rate, MonoSingleton<ProxyShakeTree>.instance.RateMap);
    }

    /// <summary>
    /// 获取单次摇摇树所需要的代价
    /// </summary>
    /// <returns>The once expend.</returns>
    private int getOnceExpend()
    {
        // The cost is looked up by the tree's current shake count.
        return DataManager.GetShakeOnceExpend((int)TreeInfo.ShakeCount);
    }

    /// <summary>
    /// 获取十次摇摇树所需要的代价
    /// </summary>
    /// <returns>The ten expend.</returns>
    private int getTenExpend()
    {
        return DataManager.GetShakeTenExpend((int)TreeInfo.ShakeCount);
    }
}
