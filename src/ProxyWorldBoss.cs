/*
 * Holds world boss state shared between screens: the activity info and the latest ranking reply,
 * both stored by broadcast handlers registered in AddListener. OpenHudWorldBoss checks the system
 * unlock, fetches the activity info, and opens the hud only if the activity is flagged open.
 * IsInOpenTime and GetLastTime compare the server time of day against the fixed 12:00 to 22:00
 * window.
 */
using UnityEngine;
using System;

public class ProxyWorldBoss:Singleton<ProxyWorldBoss>
{
    private WorldBossActivity _worldBossActivity;
    private RecWorldBossRankBossBloodKiller _currRecWorldBossMsg;

    public const string StartTime = "12:00";
    public const string EndTime = "22:00";

    public WorldBossActivity WorldBossActivity
    {
        get { return _worldBossActivity; }
    }

    public RecWorldBossRankBossBloodKiller CurrRecWorldBossMsg
    {
        get
        {
            if (_currRecWorldBossMsg == null)
            {
                // Before any ranking reply has arrived, falls back to the message's default value,
                // so readers such as HudWorldBoss get an object to read from.
                _currRecWorldBossMsg = RecWorldBossRankBossBloodKiller.GetDefaultValue() as RecWorldBossRankBossBloodKiller;
            }
            return _currRecWorldBossMsg;
        }
    }

    /// <summary>
    /// 告诉代理需要监听的事件
    /// </summary>
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(
            WEB_MSG_TYPE.REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER.ToString(),
            _refreshRankLst);

        Broadcast.BroadcastMsg.Instance.AddListener(WEB_MSG_TYPE.REQ_WORLDBOSS_ACTIVITYINFO.ToString(), _refreshWorldBossActivityInfo);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(WEB_MSG_TYPE.REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER.ToString(),
            _refreshRankLst);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(WEB_MSG_TYPE.REQ_WORLDBOSS_ACTIVITYINFO.ToString(), _refreshWorldBossActivityInfo);
    }

    /// <summary>
    /// 打开世界Boss界面
    /// </summary>
    public void OpenHudWorldBoss()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.WorldBoss))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WorldBoss));
            return;
        }

        var reqActivity = new ReqWorldBossActivityInfo();
        reqActivity.ReqSuccessCallback = () =>
        {
            if (!Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_IsOpen)
            {
                HudTips.Instance.PlayTip("活动未开启");
                return;
            }
            HudManager.Instance.OpenHud(HudType.HudWorldBoss);
        };
        reqActivity.ReqFailedCallback = (o) =>
        {
            HudTips.Instance.PlayTip("网络连接错误，请重试");
        };
        reqActivity.HttpRequest();
    }

    /// <summary>
    /// 刷新世界Boss消息
    /// </summary>
    /// <param name="rec"></param>
    private void _refreshWorldBossActivityInfo(RecWebBase rec)
    {
        _worldBossActivity = (rec as RecworldBossActivityInfo).m_WorldBossActivity;
    }

    private void _refreshRankLst(RecWebBase rec)
    {
        _currRecWorldBossMsg = rec as RecWorldBossRankBossBloodKiller;
    }

    /// <summary>
    /// Always true in test config. Otherwise the window includes both ends: 12:00:00 and 22:00:00
    /// count as open, but 22:00:01 does not.
    /// </summary>
    public bool IsInOpenTime()
    {
        if (ConfigManager.Instance.m_IsWorldBossTest)
        {
            return true;
        }
        var now = ServerTime.Instance.GetTime(true);

        var start = DateTime.Parse(StartTime).TimeOfDay;
        var end = DateTime.Parse(EndTime).TimeOfDay;

        var nowTime = now.TimeOfDay;
        if (nowTime >= start && nowTime <= end)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For example, 21:30 gives 00:30:00; after 22:00 the result is negative.
    /// </summary>
    public TimeSpan GetLastTime()
    {
        var now = ServerTime.Instance.GetTime(true);

        var end = DateTime.Parse(EndTime).TimeOfDay;

        var nowTime = now.TimeOfDay;
        return end - nowTime;
    }
}
