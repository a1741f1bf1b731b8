/*
 * Keeps a registry of red point indicators, refreshes them in batches and answers whether a given
 * red point type should currently show. The singleton is created and initialised on first access,
 * which subscribes OnUpdateRedPoint to the red point update broadcast. Each broadcast only bumps a
 * counter. Update, called every frame by whatever owns this manager, waits until pending updates
 * have built up at least _updateInterval seconds and then calls UpdateUI once on every registered
 * item. Pass maps a RedPointType plus an id and up to three extra parameters onto the matching
 * RedPointMonitor check. It returns false before login or for unmapped types.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class RedPointManager
{

    /// <summary>
    /// Lazily created by Instance. Init runs right after construction, so the first caller already
    /// gets a subscribed manager.
    /// </summary>
    static RedPointManager _instance;
    public static RedPointManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RedPointManager();
                _instance.Init();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Guards Init and End, so repeated calls neither subscribe twice nor release a listener that
    /// was never added.
    /// </summary>
    private bool _init;
    /// <summary>
    /// Registered indicators, held without duplicates; Add and Remove both check membership first.
    /// </summary>
    private List<RedPoint> _allItems = new List<RedPoint>();
    /// <summary>
    /// Seconds that must pass before a batched refresh runs, counting only frames that have pending
    /// updates.
    /// </summary>
    public float _updateInterval = 0.3f;
    /// <summary>
    /// Number of broadcasts since the last refresh. Only whether it is above zero matters, so any
    /// burst of messages collapses into one refresh.
    /// </summary>
    public float _updateCount;
    /// <summary>
    /// Seconds accumulated since updates became pending; reset to zero after each refresh.
    /// </summary>
    private float _updateTiming;
    public void Init()
    {
        if (_init) { return; }
        AddListener();
        _init = true;
    }
    /// <summary>
    /// Undoes Init so that a later Init can subscribe again. The singleton instance itself stays
    /// alive.
    /// </summary>
    public void End()
    {
        if (!_init) { return; }
        ReleaseListener();
        _init = false;
    }

    public void AddListener()
    {
        // The key is the enum name as a string. ReleaseListener must use the same key and the same
        // method to remove this subscription.
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_RED_POINT.ToString(), OnUpdateRedPoint);
    }
    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_RED_POINT.ToString(), OnUpdateRedPoint);
    }
    /// <summary>
    /// An item already present is ignored, so registering it twice still gives one UpdateUI per
    /// refresh.
    /// </summary>
    public void Add(RedPoint item)
    {
        if (!_allItems.Contains(item))
        {
            _allItems.Add(item);
        }
    }
    /// <summary>
    /// Returns true only when the item was registered and has now been removed.
    /// </summary>
    public bool Remove(RedPoint item)
    {
        if (_allItems.Contains(item))
        {
            _allItems.Remove(item);
            return true;
        }
        return false;
    }
    public bool Pass(RedPointType type, int id, int param1 = 0, int param2 = 0, int param3 = 0)
    {
        // With no login record, every type reports false, so no indicator shows before login.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }
        // Each branch hands off to one RedPointMonitor check. The id and the extra parameters
        // matter only for the types that pass them on and are ignored elsewhere.
        if (type == RedPointType.主界面_侠客)
        {
            return RedPointMonitor.CardRedPoint();
        }
        else if (type == RedPointType.主界面_装备)
        {
            return RedPointMonitor.EquipRedPoint();
        }
        else if (type == RedPointType.主界面_武学)
        {
            return RedPointMonitor.WuGongRedPoint();
        }
        else if (type == RedPointType.主界面_情缘)
        {
            return RedPointMonitor.BeautyRedPoint();
        }
        else if (type == RedPointType.主界面_资源副本)
        {
            return RedPointMonitor.ResourceRedPoint();
        }
        else if (type == RedPointType.主界面_体力)
        {
            return RedPointMonitor.VIPTiLi();
        }
        else if (type == RedPointType.主界面_PVP)
        {
            return RedPointMonitor.PvpRedPoint();
        }
        else if (type == RedPointType.主界面_活动)
        {
            return RedPointMonitor.HuoDongRedPoint();
        }
        else if (type == RedPointType.主界面_节日)
        {
            return RedPointMonitor.HuoDongFestivalRedPoint();
        }
        else if (type == RedPointType.主界面_任务)
        {
            return RedPointMonitor.TaskRedPoint();
        }
        else if (type == RedPointType.主界面_排行榜)
        {
            return RedPointMonitor.PaiHangBangRedPoint();
        }
        else if (type == RedPointType.主界面_首充礼包)
        {
            return RedPointMonitor.CheckFirstChargeRedPoint();
        }
        else if (type == RedPointType.侠客_升星)
        {
            return RedPointMonitor.CardUpgradeStarRedPoint(id);
        }
        else if (type == RedPointType.侠客_升星器魂)
        {
            // Shows if either the star upgrade check or ZhuLin passes for the same id. ZhuLin runs
            // only when the first check is false.
            return RedPointMonitor.CardUpgradeStarRedPoint(id) || RedPointMonitor.ZhuLin(id);
        }
        else if (type == RedPointType.侠客_突破)
        {
            return RedPointMonitor.CardStepRedPoint(id);
        }
        else if (type == RedPointType.侠缘_领奖)
        {
            return RedPointMonitor.CheckXiaYuanRedPoint();
        }
        else if (type == RedPointType.主界面_摇钱树)
        {
            return RedPointMonitor.CheckYaoQianShuRedPoint();
        }
        else if (type == RedPointType.装备_升级升阶)
        {
            return RedPointMonitor.EquipUpgradeLvAndStepRedPoint(id);
        }
        else if (type == RedPointType.装备_升级)
        {
            return RedPointMonitor.EquipUpgradeLevelRedPoint(id);
        }
        else if (type == RedPointType.装备_升阶)
        {
            return RedPointMonitor.EquipUpgradeStepRedPoint(id);
        }
        else if (type == RedPointType.武学_升级升阶)
        {
            return RedPointMonitor.WuGongUpgradeLvAndStepRedPoint(id);
        }
        else if (type == RedPointType.武学_升级)
        {
            return RedPointMonitor.WuGongUpgradeLevelRedPoint(id);
        }
        else if (type == RedPointType.武学_升阶)
        {
            return RedPointMonitor.WuGongUpgradeStepRedPoint(id);
        }
        else if (type == RedPointType.武学_可装备)
        {
            return RedPointMonitor.WuGongEquipRedPoint();
        }
        else if (type == RedPointType.情缘_爱人)
        {
            return RedPointMonitor.BeautyHappinessLoverRedPoint(id);
        }
        else if (type == RedPointType.情缘_每天免费体力)
        {
            return RedPointMonitor.BeautyTiLiTagRedPoint();
        }
        else if (type == RedPointType.情缘_饭点免费体力)
        {
            return RedPointMonitor.BeautyTiLiMealRedPoint(id);
        }
        else if (type == RedPointType.PVP_每日奖励)
        {
            return RedPointMonitor.PvpReceiveDailyAward();
        }
        else if (type == RedPointType.PVP_每周奖励)
        {
            return RedPointMonitor.PvpReceiveWeeklyAward();
        }
        else if (type == RedPointType.活动_每日每日任务)
        {
            // The task types share DailyTask and differ only by task type. Only the recharge and
            // continuous recharge variants pass the id, converted to a string; the others pass an
            // empty string.
            return RedPointMonitor.DailyTask(DailyTaskType.MeiRiTask, string.Empty);
        }
        else if (type == RedPointType.活动_日常任务)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.RiChangTask, string.Empty);
        }
        else if (type == RedPointType.活动_新手任务)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.XinShouTask, string.Empty);
        }
        else if (type == RedPointType.活动_充值)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.ChongZhiTask, id.ToString());
        }
        else if (type == RedPointType.活动_新手充值)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.XinShouChongZhiTask, string.Empty);
        }
        else if (type == RedPointType.活动_多日连续登陆)
        {
            return RedPointMonitor.MultiDayLogin();
        }
        else if (type == RedPointType.活动_连续充值)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.ContinueChargeTask, id.ToString());
        }
        else if (type == RedPointType.活动_红包)
        {
            return RedPointMonitor.HongBao();
        }
        else if (type == RedPointType.活动_兑换物品)
        {
            return RedPointMonitor.ExchangeActivityItem(id, param1);
        }
        else if (type == RedPointType.活动_兑换页签)
        {
            return RedPointMonitor.ExchangeActivityTab(id);
        }
        else if (type == RedPointType.活动_成长基金页签)
        {
            return RedPointMonitor.FundActivityTab(id);
        }
        else if (type == RedPointType.活动_成长基金物品)
        {
            return RedPointMonitor.FundActivityItem(id, param1);
        }
        else if (type == RedPointType.活动_消耗)
        {
            return RedPointMonitor.HuoDongXiaoHao();
        }
        else if (type == RedPointType.活动_消耗类型)
        {
            return RedPointMonitor.HuoDongXiaoHao(id);
        }
        else if (type == RedPointType.活动_单充)
        {
            return RedPointMonitor.HuoDongSingleCharge();
        }
        else if (type == RedPointType.主界面_分享)
        {
            return RedPointMonitor.ShareRedPoint();
        }
        else if (type == RedPointType.主界面_镶嵌)
        {
            return RedPointMonitor.XiangQian();
        }
        else if (type == RedPointType.镶嵌_格子)
        {
            // The only type that uses all three extra parameters.
            return RedPointMonitor.XiangQianItem(id, param1, param2, param3);
        }
        else if (type == RedPointType.镶嵌_单个)
        {
            return RedPointMonitor.XiangQianByBySystemSmallType(id, param1);
        }
        else if (type == RedPointType.镶嵌_装备)
        {
            // Both inlay system types ignore id and pass a fixed system type cast to int.
            return RedPointMonitor.XiangQianBySystemType((int)SystemType.EquipSystem);
        }
        else if (type == RedPointType.镶嵌_武学)
        {
            return RedPointMonitor.XiangQianBySystemType((int)SystemType.WuXueSystem);
        }
        else if (type == RedPointType.主界面_剑冢)
        {
            return RedPointMonitor.CaveRushResPoint();
        }
        else if (type == RedPointType.侠客_爆衣)
        {
            return RedPointMonitor.BaoYiConditions(id);
        }
        else if (type == RedPointType.主界面_七日礼包)
        {
            return RedPointMonitor.SevenLiBaoConditions();
        }
        else if (type == RedPointType.主界面_Vip礼包)
        {
            return RedPointMonitor.VipGiftCondition();
        }
        else if (type == RedPointType.主界面_限时抽奖)
        {
            return RedPointMonitor.XianShiLotteryConditions();
        }
        else if (type == RedPointType.饰品_可替换)
        {
            return RedPointMonitor.AccessoryExchangeCondition(id);
        }
        else if (type == RedPointType.饰品_可精炼)
        {
            return RedPointMonitor.AccessoryCanRefine(id);
        }
        else if (type == RedPointType.饰品_可淬炼)
        {
            return RedPointMonitor.AccessoryCanQuench(id);
        }
        else if (type == RedPointType.饰品)
        {
            // The umbrella accessory type combines the wearable and synthesis checks that 饰品_可穿戴替换
            // and 饰品_可合成 expose separately.
            return RedPointMonitor.Accessory() || RedPointMonitor.AccessoryHeChengCondition();
        }
        else if (type == RedPointType.饰品_可合成)
        {
            return RedPointMonitor.AccessoryHeChengCondition();
        }
        else if (type == RedPointType.饰品_可穿戴替换)
        {
            return RedPointMonitor.Accessory();
        }
        else if (type == RedPointType.饰品_可觉醒)
        {
            return RedPointMonitor.AccessoryCanJueXing(id);
        }
        else if (type == RedPointType.皇宫事件)
        {
            return RedPointMonitor.RoyalDuelEventToHandle();
        }
        else if (type == RedPointType.皇宫单个事件)
        {
            return RedPointMonitor.RoyalDuelItemEventToHandle(id);
        }
        else if (type == RedPointType.活动_招募活动)
        {
            return RedPointMonitor.ZhaoMuHandle();
        }
        else if (type == RedPointType.活动_大礼包)
        {
            return RedPointMonitor.BigLiBao();
        }
        else if (type == RedPointType.注灵)
        {
            return RedPointMonitor.ZhuLin(id);
        }
        else if (type == RedPointType.主界面_专属)
        {
            return RedPointMonitor.ZhuanShu();
        }
        else if (type == RedPointType.七日庆)
        {
            return RedPointMonitor.SevenDayCele();
        }
        else if (type == RedPointType.好友_聊天)
        {
            return RedPointMonitor.UserChatNotify(id);
        }
        else if (type == RedPointType.好友_领取体力)
        {
            return RedPointMonitor.CanGetTiLi();
        }
        else if (type == RedPointType.主界面_好友)
        {
            // Shows for either the friend check or pending friend applications; 好友_申请 below checks
            // applications alone.
            return RedPointMonitor.CheckFriend() || RedPointMonitor.CheckFriendApply();
        }
        else if (type == RedPointType.主界面_世界聊天)
        {
            return RedPointMonitor.CheckChat();
        }
        else if (type == RedPointType.好友_申请)
        {
            return RedPointMonitor.CheckFriendApply();
        }
        else if (type == RedPointType.新年庆)
        {
            return RedPointMonitor.NewYearCele();
        }
        else if (type == RedPointType.称号)
        {
            return RedPointMonitor.TitleCheck();
        }
        // Types with no branch here never show.
        return false;
    }

    public void OnUpdateRedPoint()
    {
        // Only counts. The actual refresh is deferred to Update, so a burst of broadcasts triggers
        // one pass.
        _updateCount++;
    }

    public void Update()
    {
        // The timer advances only while something is pending. Example: with 0.25-second frames and
        // the default 0.3 interval, the first Update after a broadcast raises the timer to 0.25,
        // which is below the limit. The next raises it to 0.5, which triggers the refresh and
        // clears both counters.
        if (_updateCount > 0)
        {
            _updateTiming +=  Time.deltaTime;
            if (_updateTiming >= _updateInterval)
            {
                UpdateRedPoint();
                // Broadcasts that arrived while waiting are covered by this refresh and cleared
                // together.
                _updateCount = 0;
                _updateTiming = 0;
            }
        }
    }

    public void UpdateRedPoint()
    {
        // Null entries are skipped but stay in the list; only Remove takes items out.
        for (int i = 0; i < _allItems.Count; i++)
        {
            if (_allItems[i] != null)
            {
                _allItems[i].UpdateUI();
            }
        }
    }

    /// <summary>
    /// Configures an indicator in place: it stores the type, activates the GameObject and hands the
    /// id and parameters to SetId. It does not register the item through Add.
    /// </summary>
    public void SetRedPoint(RedPoint redPoint, RedPointType redPointType, int id, int param1 = 0, int param2 = 0, int param3 = 0)
    {
        redPoint.RedPointType = redPointType;
        redPoint.gameObject.SetActive(true);
        redPoint.SetId(id, param1, param2, param3);
    }
}
