/*
 * Keeps shake-tree state received from server replies and applies the results of each shake.
 * AddListener subscribes five BroadcastMsg handlers, and ReleaseListener removes the same
 * handlers. The shake handlers read ShakeCount, IsFree, IsZhaoCai, GainItem/DeductItem, the
 * ten-shake gold totals and the silver list, so these must hold the current shake's values when
 * the reply arrives. Each success updates the server-side login copy and the local login copy of
 * the save, grants or exchanges items, then runs _OnShakeSuccess to show silver, count statistics,
 * reset flags, mark saving and broadcast. Box requests record the claimed box id in the local
 * save.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 摇钱树：保存开启摇钱树时服务器给的倍率、折扣与排行榜信息，处理摇树和宝箱请求的结果，
/// 更新本地与服务器两份存档中的摇钱树数据
/// </summary>
public class ProxyShakeTree : MonoSingleton<ProxyShakeTree>
{
    #region 服务器数据

    /// <summary>
    /// 是否开启排行榜
    /// </summary>
    public bool canOpenRank;

    /// <summary>
    /// 十连折扣，1为不打折
    /// </summary>
    public float Discount = 1f;

    /// <summary>
    /// 摇树倍率
    /// </summary>
    public float Rate;

    /// <summary>
    /// 前十次的倍率
    /// </summary>
    public Dictionary<int, float> RateMap = new Dictionary<int, float>();

    /// <summary>
    /// Taken from the open-tree reply together with the rates.
    /// </summary>
    public int ActivityId;

    /// <summary>
    /// Replaced whole by each successful rank-list reply; failed replies keep the previous list.
    /// </summary>
    public RecShakeRankList ShakeRankInfo;

    #endregion

    #region 当前这次摇树

    /// <summary>
    /// 这次摇树获得的物品（单摇）
    /// </summary>
    public Dictionary<int, int> GainItem = new Dictionary<int, int>();

    /// <summary>
    /// 这次摇树消耗的物品（单摇）
    /// </summary>
    public Dictionary<int, int> DeductItem = new Dictionary<int, int>();

    /// <summary>
    /// 十连消耗的金币
    /// </summary>
    public EncryptInt ShakeExpendGold;

    /// <summary>
    /// 十连获得的银币
    /// </summary>
    public EncryptInt ShakeGetGold;

    /// <summary>
    /// 这次摇树的次数
    /// </summary>
    public int ShakeCount;

    /// <summary>
    /// 每一摇获得的银币，摇树成功后依次飘出
    /// </summary>
    public List<int> ShakeSilverList = new List<int>();

    /// <summary>
    /// 每一摇的倍率，与ShakeSilverList一一对应
    /// </summary>
    public List<float> ShakeRateList = new List<float>();

    /// <summary>
    /// Together these choose the paid, free or ZhaoCai path in OnShakeExpend; both reset after
    /// success and after a failed paid reply.
    /// </summary>
    public bool IsFree;
    public bool IsZhaoCai;

    /// <summary>
    /// 宝箱奖励领取中
    /// </summary>
    public bool IsGetting;

    /// <summary>
    /// When null, the silver amounts are still cleared in _OnShakeSuccess without being shown.
    /// </summary>
    public ShakeJumpItemPanel JumpItemPanel;

    #endregion

    /// <summary>
    /// 记下一摇获得的银币与倍率，摇树成功后飘出
    /// </summary>
    public void AddJumpItem(int silver, float rate)
    {
        // Both lists are appended together, so index i in one matches index i in the other.
        ShakeSilverList.Add(silver);
        ShakeRateList.Add(rate);
    }

    public void AddListener()
    {
        // Handlers are keyed by the message-type name and must be removed with the same names and
        // delegates.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_OPEN_SHAKETREE.ToString(), OnOpenShakeTree);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SHAKETREE_RANK_LIST.ToString(), OnShakeRankList);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_SHAKEDATA.ToString(), OnShakeExpend);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_SHAKEDATA_FREE.ToString(), OnShakeFree);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_USE_ZHAOCAITIE.ToString(), OnUseZhaoCaiTie);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_OPEN_SHAKETREE.ToString(), OnOpenShakeTree);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SHAKETREE_RANK_LIST.ToString(), OnShakeRankList);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_SHAKEDATA.ToString(), OnShakeExpend);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_SHAKEDATA_FREE.ToString(), OnShakeFree);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_USE_ZHAOCAITIE.ToString(), OnUseZhaoCaiTie);
    }

    private void OnOpenShakeTree(RecWebBase msg)
    {
        // A failed reply leaves every earlier server value unchanged.
        if (msg == null || msg.Result != 0)
        {
            return;
        }
        RecOpenShakeTree rec = msg as RecOpenShakeTree;
        canOpenRank = rec.CanOpenRank;
        // 没有折扣时服务器给0
        Discount = rec.Discount > 0f ? rec.Discount : 1f;
        Rate = rec.Rate;
        // A missing map is replaced by an empty one rather than null.
        RateMap = rec.RateMap ?? new Dictionary<int, float>();
        ActivityId = rec.ActivityId;
    }

    private void OnShakeRankList(RecWebBase msg)
    {
        if (msg == null || msg.Result != 0)
        {
            return;
        }
        ShakeRankInfo = msg as RecShakeRankList;
    }

    /// <summary>
    /// 付费（或招财帖）摇树成功
    /// </summary>
    private void OnShakeExpend(RecWebBase msg)
    {
        if (msg == null || msg.Result != 0)
        {
            // The flags are reset so the next shake does not inherit them; ShakeCount is left as
            // it is.
            IsFree = false;
            IsZhaoCai = false;
            return;
        }

        // The server-side copy and the local copy receive identical changes below.
        ShakeTreeSaveInfo webTreeInfo = WebServerMonitor.Instance.LoginData.UserInfo.ShakeTreeInfo;
        ShakeTreeSaveInfo localTreeInfo = ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo;
        // 冷却结束后的免费摇一次，记下时间并扣免费次数
        if (IsFree && !IsZhaoCai)
        {
            // The same formatted time string is written to both copies.
            string now = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
            webTreeInfo.LastFreeTime = now;
            webTreeInfo.FreeCount--;
            localTreeInfo.LastFreeTime = now;
            localTreeInfo.FreeCount--;
        }
        // Each copy gains ShakeCount shakes and exp; ZhaoCai shakes also add to ZhaoCaiTieCount.
        UpdateTreeData(webTreeInfo, ShakeCount, IsFree, IsZhaoCai);
        UpdateTreeData(localTreeInfo, ShakeCount, IsFree, IsZhaoCai);

        Dictionary<int, int> gain;
        Dictionary<int, int> deduct;
        // A ten-shake with ShakeExpendGold 90 and ShakeGetGold 5000 sends deduct {1: 90} and gain
        // {2: 5000}. A single shake sends copies of DeductItem and GainItem.
        if (ShakeCount > 1)
        {
            gain = new Dictionary<int, int>() { { 2, (int)ShakeGetGold } };
            deduct = new Dictionary<int, int>() { { 1, (int)ShakeExpendGold } };
        }
        else
        {
            gain = new Dictionary<int, int>(GainItem);
            deduct = new Dictionary<int, int>(DeductItem);
        }
        ProxyUser.Instance.ExChangeItemTip = "摇钱树";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.摇钱树奖励, SourceGetChineseType.摇钱树奖励,
            SourceUseChineseType.摇钱树, SourceUseChineseType.摇钱树, deduct, gain, 1f, false, null, null, false);

        _OnShakeSuccess();
    }

    /// <summary>
    /// 冷却结束后的免费摇树成功；服务器一份已由WebServerMonitor更新
    /// </summary>
    private void OnShakeFree(RecWebBase msg)
    {
        if (msg == null || msg.Result != 0)
        {
            return;
        }

        // Only the local copy is updated here; its LastFreeTime is copied from the server copy.
        ShakeTreeSaveInfo treeInfo = ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo;
        treeInfo.LastFreeTime = WebServerMonitor.Instance.LoginData.UserInfo.ShakeTreeInfo.LastFreeTime;
        treeInfo.FreeCount--;
        UpdateTreeData(treeInfo, 1, true, false);
        // Forced to 1 so that _OnShakeSuccess counts exactly one shake.
        ShakeCount = 1;

        Dictionary<int, int> gain = new Dictionary<int, int>(GainItem);
        ProxyUser.Instance.ExChangeItemTip = "摇钱树";
        // A free shake only adds items; nothing is deducted.
        ProxyUser.Instance.ReqAddItems(ref gain);

        _OnShakeSuccess();
    }

    /// <summary>
    /// 招财帖摇树后扣掉用掉的那张；服务器一份已由WebServerMonitor扣好
    /// </summary>
    private void OnUseZhaoCaiTie(RecWebBase msg)
    {
        if (msg == null || msg.Result != 0)
        {
            return;
        }
        // Each reply takes one item of the reply's ItemTypeId from the local bag.
        ProxyUser.Instance.RecLogin.UserInfo.Bag[(msg as RecShakeUseZhaoCaiTie).ItemTypeId]--;
    }

    private void _OnShakeSuccess()
    {
        // 每一摇的银币依次飘出
        if (JumpItemPanel != null)
        {
            // Silver amounts are shown under item id 2, in the order AddJumpItem recorded them.
            for (int i = 0; i < ShakeSilverList.Count; i++)
            {
                JumpItemPanel.AddItem(2, ShakeSilverList[i]);
            }
        }
        ShakeSilverList.Clear();

        // Read before the flags reset, then passed to the seven-day statistic and to
        // SHAKE_TREE_SUCCESS listeners; ShakeCount itself is not reset.
        int count = ShakeCount;
        // 七日庆典的摇钱树任务计摇树次数
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.YaoQianShuCount, count, true);
        IsFree = false;
        IsZhaoCai = false;
        // Marks the login data to be saved.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.SHAKE_TREE_SUCCESS.ToString(), count);
    }

    /// <summary>
    /// 摇树后更新摇钱树数据：次数与经验各加摇树次数，用招财帖摇的另记次数
    /// </summary>
    /// <param name="treeInfo">存档中的摇钱树数据</param>
    /// <param name="shakeCount">这次摇树的次数</param>
    /// <param name="isFree">是否不花金币（免费、招财帖）</param>
    /// <param name="isZhaoCai">是否用招财帖</param>
    public void UpdateTreeData(ShakeTreeSaveInfo treeInfo, int shakeCount, bool isFree, bool isZhaoCai)
    {
        // With ten ZhaoCai shakes, ShakeCount, Exp and ZhaoCaiTieCount each rise by 10. A free
        // shake with isZhaoCai false adds nothing to ZhaoCaiTieCount.
        treeInfo.ShakeCount += shakeCount;
        treeInfo.Exp += shakeCount;
        if (isFree && isZhaoCai)
        {
            treeInfo.ZhaoCaiTieCount += shakeCount;
        }
    }

    /// <summary>
    /// 领取等级宝箱：成功后摇钱树升一级
    /// </summary>
    public void ReqFinishShakeLevelBoxFlag(int boxId, Callback callback)
    {
        // The failure callback sets this back to false.
        IsGetting = true;
        ReqFinishShakeTreeLevelBoxFlag req = new ReqFinishShakeTreeLevelBoxFlag();
        req.AwardBoxId = boxId;
        req.ReqSuccessCallback = () =>
        {
            ShakeTreeSaveInfo treeInfo = ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo;
            // The id check stops a repeated success for the same box from levelling up twice. The
            // callback still runs in that case.
            if (!treeInfo.LevelRewardsId.Contains(boxId))
            {
                treeInfo.LevelRewardsId.Add(boxId);
                // Uses the level before the increment. For example, at Level 3 with Exp 120 and an
                // upgrade cost of 100, the result is Exp 20 and Level 4.
                treeInfo.Exp -= DataManager.GetShakeUpgradeExp((int)treeInfo.Level);
                treeInfo.Level += 1;
            }
            if (callback != null)
            {
                callback();
            }
        };
        req.ReqFailedCallback = (errorCode) =>
        {
            IsGetting = false;
        };
        // Sent only after both callbacks are attached.
        req.HttpRequest();
    }

    /// <summary>
    /// 领取次数宝箱
    /// </summary>
    public void ReqFinishShakeAwardBoxFlag(int boxId, Callback callback)
    {
        IsGetting = true;
        ReqFinishShakeTreeBoxFlag req = new ReqFinishShakeTreeBoxFlag();
        req.AwardBoxId = boxId;
        req.ReqSuccessCallback = () =>
        {
            ShakeTreeSaveInfo treeInfo = ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo;
            // A count box is only recorded; the level and exp do not change.
            if (!treeInfo.TimeRewardsId.Contains(boxId))
            {
                treeInfo.TimeRewardsId.Add(boxId);
            }
            if (callback != null)
            {
                callback();
            }
        };
        req.ReqFailedCallback = (errorCode) =>
        {
            IsGetting = false;
        };
        req.HttpRequest();
    }
}
