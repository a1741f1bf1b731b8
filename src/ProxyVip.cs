/*
 * Manages the player's VIP level on the client: it works out levels from experience using the VIP
 * table, checks VIP-gated features, and looks up gift bags and refresh counts. A broadcast
 * carrying old and new experience enters through OnVipExpChanged. When the computed level differs,
 * OnVipLvChanged marks the cached level data dirty, asks the server to reset counts, rebuilds the
 * VIP daily gift tasks and recomputes which gift-bag level the UI shows. Gift purchases remember
 * the requested ID in a field until the server reply arrives. AddListener must run before any of
 * these messages are handled, and ReleaseListener undoes it with the same handlers.
 */
using PG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProxyVip
{
    public const int VIP_EXP_TO_GOLD_FACTOR = 1;

    static private ProxyVip m_Instance = null;

    /// <summary>
    /// Created lazily on first access, and Init runs once right after construction so the first
    /// CurVipData read loads from the table.
    /// </summary>
    static public ProxyVip Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ProxyVip();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    // VIP升级前的等级
    private int _vipLvBeforeAddExp = int.MinValue;
    /// <summary>
    /// Lazily seeded from the user's current VIP level the first time it is read; int.MinValue
    /// marks "not yet read or set".
    /// </summary>
    public int VipLvBeforeAddExp
    {
        get
        {
            if (_vipLvBeforeAddExp == int.MinValue)
            {
                _vipLvBeforeAddExp = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
            }
            return _vipLvBeforeAddExp;
        }
        set
        {
            _vipLvBeforeAddExp = value;
        }
    }
    public int MinVipLv
    {
        get
        {
            return 0;
        }
    }
    private int _maxVipLv;
    /// <summary>
    /// Cached as the last row index of the VIP table; a table of one row yields 0, which is
    /// recomputed on every read.
    /// </summary>
    public int MaxVipLv
    {
        get
        {
            if (_maxVipLv == 0)
            {
                _maxVipLv = DataManager.VipData.Count - 1;
            }
            return _maxVipLv;
        }
    }

    /// <summary>
    /// Capped at MaxVipLv, so a player already at the top level gets the top level back rather than
    /// an index past the table.
    /// </summary>
    public int NextVipLv
    {
        get
        {
            return Mathf.Clamp(ProxyUser.Instance.RecLogin.UserInfo.VipLv + 1, 0, MaxVipLv);
        }
    }

    private VipData _curVipData;
    /// <summary>
    /// Indexes the VIP table directly by the user's level, so row index and VIP level must
    /// coincide; the row is reread only after OnVipLvChanged or Init sets the dirty flag.
    /// </summary>
    public VipData CurVipData
    {
        get
        {
            if (_isVipLvDirty || _curVipData == null)
            {
                _curVipData = DataManager.VipData[ProxyUser.Instance.RecLogin.UserInfo.VipLv];
                _isVipLvDirty = false;
            }
            return _curVipData;
        }
    }

    private bool _isVipLvDirty = true;

    public void Init()
    {
        _isVipLvDirty = true;
    }

    /// <summary>
    /// Returns the experience unchanged, a one-to-one conversion.
    /// </summary>
    public int ConvertVipExpToGold(int vipExp)
    {
        return vipExp;
    }

    /// <summary>
    /// Walks the rows in order and keeps the last index whose Exp threshold is reached, stopping at
    /// the first threshold above vipExp, so rows must be sorted by ascending Exp. Example with
    /// thresholds 0, 100, 300 and vipExp 150: rows 0 and 1 pass, row 2 breaks the loop, result 1.
    /// </summary>
    public int CalculateVipLv(int vipExp)
    {
        int vipLv = this.MaxVipLv; // 默认为最大VIP等级
        for (int i = 0, count = DataManager.VipData.Count; i < count; i++)
        {
            if (vipExp >= DataManager.VipData[i].Exp)
            {
                vipLv = i;
            }
            else
            {
                break;
            }
        }

        return vipLv;
    }

    /// <summary>
    /// 玩家VIP经验改变，通知VIP系统更新等级，判断是否提升了VIP等级
    /// </summary>
    /// <param name="oldVipExp"></param>
    /// <param name="newVipExp"></param>
    public void OnVipExpChanged(int oldVipExp, int newVipExp)
    {
        // Without login data there is no user level to update, so the change is ignored.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }
        int oldVipLv = this.CalculateVipLv(oldVipExp);
        int newVipLv = this.CalculateVipLv(newVipExp);
        if (oldVipLv != newVipLv)
        {
            // 玩家VIP等级发生了改变，包含升级和降级情况（降级不存在这种情况，VIP只能用经验表示，经验只加不减）
            OnVipLvChanged(oldVipLv, newVipLv);
        }
    }

    /// <summary>
    /// 玩家VIP等级发生了改变
    /// </summary>
    public void OnVipLvChanged(int oldLv, int newLv)
    {
        // Set first so any CurVipData read by the listeners below picks up the new level's row.
        _isVipLvDirty = true;
        ReqUpdateVipResetCount();
        // 通知界面刷新玩家VIP等级
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDRAGE_USER_VIP.ToString());
        // 删除之前的VIP礼包领取状态数据
        string vipAwardKey = Common.GetDailyTaskKey(TaskManager.Instance.OriginCurVipAwardsTaskData);
        // The key comes from the current VIP gift task data before CreateVipDailyAwardsTaskDatas
        // rebuilds that list, and it is removed from both the monitor's login data and the user's
        // login data.
        PGDebug.LogError("VIP升级,删除已有的Key：" + vipAwardKey);
        WebServerMonitor.Instance.DeleteHasDailyTasks(WebServerMonitor.Instance.LoginData, vipAwardKey, true);
        WebServerMonitor.Instance.DeleteHasDailyTasks(ProxyUser.Instance.RecLogin, vipAwardKey, true);
        // 刷新Vip任务列表
        TaskManager.Instance.CreateVipDailyAwardsTaskDatas();
        // 刷新当前显示的Vip礼包等级
        RefreshCurShowVipLv();
        // Passing false means the panel opens only when the VIP shop is already the current nested
        // panel.
        OpenVipUpgradePanel(false);
    }

    /// <summary>
    /// 打开VIP升级界面
    /// </summary>
    /// <param name="teQuanLiBao">是否为特权礼包界面</param>
    public void OpenVipUpgradePanel(bool teQuanLiBao = false)
    {
        // No panel is opened while a fight mode is active.
        if (FightManager.Instance != null && FightManager.Instance.CurFightMode != null)
        {
            return;
        }
        if (teQuanLiBao || 
            (HudMain.Instance != null && HudMain.Instance.NestCommonPanel != null && HudMain.Instance.NestCommonPanel.CurHud != null && HudMain.Instance.NestCommonPanel.CurHud.HudType == HudType.HudVip))
        {
            HudVipUpgrade upgradePanel = HudManager.Instance.OpenHud(HudType.HudVipUpgrade) as HudVipUpgrade;
            if (upgradePanel != null)
            {
                upgradePanel.SetData(teQuanLiBao);
            }
        }
    }

    /// <summary>
    /// 打开VIP特权详情界面
    /// </summary>
    public void OpenVipPrivilegePanel(HudType formerHud = HudType.None)
    {
        // Opens the detail panel only when it is not already current; the return target is stored
        // either way.
        HudBase curHud = HudMain.Instance.NestCommonPanel.CurHud;
        if (curHud == null || curHud.HudType != HudType.HudVipDetail)
        {
            HudVipDetail hud = HudManager.Instance.OpenHud(HudType.HudVipDetail) as HudVipDetail;
        }
        HudMain.Instance.NestCommonPanel.formerHud = formerHud;
    }

    /// <summary>
    /// 打开VIP充值界面
    /// </summary>
    public void OpenVipRechargePanel(HudType formerHud = HudType.None)
    {
        // If the VIP shop is not showing it is opened on the Recharge tab; if it is, the tab is
        // switched to Recharge only when another tab is active.
        HudBase curHud = HudMain.Instance.NestCommonPanel.CurHud;
        if (curHud == null || curHud.HudType != HudType.HudVip)
        {
            HudVip hud = HudManager.Instance.OpenHud(HudType.HudVip) as HudVip;
            if (hud != null)
            {
                hud.SetData(HudVipShopType.Recharge);
            }
        
        }
        else
        {
            if (curHud.HudType == HudType.HudVip)
            {
                HudVip hud = curHud as HudVip;
                if (hud.m_ShopType != HudVipShopType.Recharge)
                {
                    hud.SetData(HudVipShopType.Recharge);
                }
            }
        }
        if (HudMain.Instance != null && HudMain.Instance.NestCommonPanel != null)
        {
            HudMain.Instance.NestCommonPanel.formerHud = formerHud;
        }
    }

    /// <summary>
    /// 打开VIP礼包界面，界面将强制切换至VIP礼包界面
    /// </summary>
    public void OpenVipGiftBagPanel()
    {
        // Unlike the recharge variant, SetData(GiftBag) is called even when that tab is already
        // active.
        HudBase curHud = HudMain.Instance.NestCommonPanel.CurHud;
        if (curHud == null || curHud.HudType != HudType.HudVip)
        {
            HudVip hud = HudManager.Instance.OpenHud(HudType.HudVip) as HudVip;
            hud.SetData(HudVipShopType.GiftBag);
        }
        else
        {
            (curHud as HudVip).SetData(HudVipShopType.GiftBag);
        }
    }

    /// <summary>
    /// Linear scan returning the first entry for the function type, or null when none is
    /// configured.
    /// </summary>
    public VipOpenData GetVipOpenData(FuncType funcType)
    {
        for (int i = 0, count = DataManager.VipOpenData.Count; i < count; i++)
        {
            if (DataManager.VipOpenData[i].FunctionType == funcType)
            {
                return DataManager.VipOpenData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 检查功能是否开启，true-开启，false-未开启。
    /// 没有配置VIP开启数据的功能视为开启
    /// </summary>
    /// <param name="funcType">功能类型</param>
    /// <param name="vipOpenLv">功能开启所需VIP等级</param>
    /// <returns></returns>
    public bool CheckFuncOpen(FuncType funcType, out int vipOpenLv)
    {
        // vipOpenLv stays 0 for functions without a configuration entry, which count as open.
        vipOpenLv = 0;
        VipOpenData vipOpenData = GetVipOpenData(funcType);
        if (vipOpenData == null)
        {
            return true;
        }
        vipOpenLv = vipOpenData.VipOpenLv;
        return ProxyUser.Instance.RecLogin.UserInfo.VipLv >= vipOpenLv;
    }

    public string GetVipLvDescribe(int vipLv, string additionInfo = "")
    {
        return string.Format("Vip{0}{1}", vipLv, additionInfo);
    }

    public string GetVipLvDescribe2(int vipLv, string additionInfo = "")
    {
        return string.Format("VIP{0}{1}", vipLv, additionInfo);
    }

    public string GetVipLvDescribe3(int vipLv, string additionInfo = "")
    {
        return string.Format("V{0}{1}", vipLv, additionInfo);
    }

    /// <summary>
    /// Takes the ID modulo 16000 and clamps to the valid level range; for example ID 16005 gives 5,
    /// and a result above MaxVipLv is reduced to MaxVipLv.
    /// </summary>
    public int GetGiftNeedLvByGiftID(int giftID)
    {
        int vipLvCountPerSession = 16;
        return Mathf.Clamp(giftID % (vipLvCountPerSession * 1000), MinVipLv, MaxVipLv);
    }

    /// <summary>
    /// Returns null for a negative level and for a row whose GiftBagId is 0, which means no gift
    /// bag for that level.
    /// </summary>
    public GiftBagData GetGiftBagData(int vipLv)
    {
        if (vipLv < 0)
        {
            return null;
        }
        int giftBagID = DataManager.VipData[vipLv].GiftBagId;
        if (giftBagID == 0)
        {
            return null;
        }

        for (int i = 0, count = DataManager.GiftBagData.Count; i < count; i++)
        {
            if (DataManager.GiftBagData[i].Id == giftBagID)
            {
                return DataManager.GiftBagData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first higher level whose AddCount exceeds the current level's, or null at the
    /// top level or when no higher level adds more; the dictionary is keyed by VIP level, so a
    /// missing level throws KeyNotFoundException.
    /// </summary>
    public VipRefreshData GetNextCanAddCountVipRefreshData(VipRefreshType refreshType)
    {
        Dictionary<int, VipRefreshData> addCountData = DataManager.GetVipRefreshData(refreshType);
        int curVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
        int maxVipLv = this.MaxVipLv;
        if (curVipLv == maxVipLv)
        {
            return null;
        }
        int curCount = addCountData[curVipLv].AddCount;
        for (int i = curVipLv + 1; i <= maxVipLv; i++)
        {
            if (curCount < addCountData[i].AddCount)
            {
                return addCountData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取礼包剩余可以购买的次数
    /// 0-不可购买了,1-还可以购买
    /// </summary>
    /// <param name="giftBagID"></param>
    public int GetVipGiftBagLeftBuyCount(int giftBagID)
    {
        // Each VIP gift bag can be bought once: 0 if its ID is in the bought list, otherwise 1.
        if(ProxyUser.Instance.RecLogin.UserInfo.HasBoughtVipGiftBagIDList.Contains(giftBagID))
        {
            return 0;
        }else
        {
            return 1;
        }
    }

    public void AddListener()
    {
        // The experience handler is bound through the singleton, and ReleaseListener must pass the
        // same delegates for the removal to match.
        Broadcast.BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), Instance.OnVipExpChanged);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_VIP_GIFT_BAG.ToString(), OnBuyVipGiftBag);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPDATE_VIP_RESET_COUNT.ToString(), _OnUpdateVipResetCount);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), Instance.OnVipExpChanged);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_VIP_GIFT_BAG.ToString(), OnBuyVipGiftBag);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPDATE_VIP_RESET_COUNT.ToString(), _OnUpdateVipResetCount);
    }

    /// <summary>
    /// Root folder under the textures resources that holds the button backgrounds loaded by
    /// GetBtnBg.
    /// </summary>
    private string _btnBgPathRoot = ResourceType.Textures + "/$Vip/";

    /// <summary>
    /// Maps each button colour to a sprite under _btnBgPathRoot; None and unknown values give no
    /// sprite.
    /// </summary>
    public Sprite GetBtnBg(GridItemBtnBgType bgType)
    {
        switch (bgType)
        {
            case GridItemBtnBgType.None:
                return null;
            case GridItemBtnBgType.Grey:
                return Common.GetSpriteFromResources(_btnBgPathRoot + "Btn_Purchased", true);
            case GridItemBtnBgType.Green:
                return Common.GetSpriteFromResources(_btnBgPathRoot + "Btn_Purchasable", true);
            case GridItemBtnBgType.Red:
                return Common.GetSpriteFromResources(_btnBgPathRoot + "Btn_Top-ups", true);
            default:
                return null;
        }
    }

    /// <summary>
    /// Holds only the most recent request's gift ID, so the reply handler records whichever ID was
    /// requested last.
    /// </summary>
    private int m_BuyVipGiftBagID;

    /// <summary>
    /// 请求服务器VIP购买礼包
    /// </summary>
    /// <param name="giftBagID"></param>
    public void ReqBuyVipGiftBag(int giftBagID)
    {
        m_BuyVipGiftBagID = giftBagID;
        ReqBuyVipGiftBag req = new ReqBuyVipGiftBag();
        req.vipGiftBagID = giftBagID;
        req.HttpRequest();
    }

    private void OnBuyVipGiftBag(RecWebBase msg)
    {
        // Adds the stored ID to the local bought list before broadcasting, so listeners reading
        // purchase state see the bag as bought.
        UpdateVipGiftBuyInfo(ProxyUser.Instance.RecLogin.UserInfo);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.VIP_ON_BUY_GIFT_BAG.ToString(), this.m_BuyVipGiftBagID);
    }

    public void UpdateVipGiftBuyInfo(UserInfo userInfo)
    {
        List<int> boughtList = userInfo.HasBoughtVipGiftBagIDList;
        // The Contains check keeps the ID from being added twice if the reply is handled more than
        // once.
        if (!boughtList.Contains(this.m_BuyVipGiftBagID))
        {
            boughtList.Add(this.m_BuyVipGiftBagID);
        }
    }

    /// <summary>
    /// 请求服务器刷新VIP次数
    /// </summary>
    public void ReqUpdateVipResetCount()
    {
        ReqUpdateVipResetCount req = new ReqUpdateVipResetCount();
        req.HttpRequest();
    }

    /// <summary>
    /// Runs when the server answers the reset request sent from OnVipLvChanged.
    /// </summary>
    private void _OnUpdateVipResetCount(RecWebBase msg)
    {
        // reset all vip refresh data
        Common.ResetAllVipRefreshData(ProxyUser.Instance.RecLogin, true);
    }

    /// <summary>
    /// 当前应该显示的VIP礼包等级，UI入口
    /// </summary>
    public int ShouldShowVipLv
    {
        get
        {
            return _shouldShowVipLv;
        }
    }

    private int _shouldShowVipLv;

    /// <summary>
    /// Levels at which gift bags are featured in the UI, in ascending order; RefreshCurShowVipLv
    /// relies on that order.
    /// </summary>
    private List<int> _vipShowLvs = new List<int>() { 4, 7, 13 };
    public List<int> VipShowLvs
    {
        get
        {
            return _vipShowLvs;
        }
    }

    /// <summary>
    /// Picks the lowest featured level the user has reached but whose gift bag is not yet bought,
    /// else the lowest level not yet reached, else -1. Example with levels 4, 7, 13 and user level
    /// 8 who bought the level 4 bag: reached {4, 7}, 4 removed as bought, result 7.
    /// </summary>
    public void RefreshCurShowVipLv()
    {
        _shouldShowVipLv = -1;
        int userVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
        // A user below the first featured level is shown that first level.
        if (userVipLv < _vipShowLvs[0])
        {
            // 现实界面以用户尚未能购买的VIP等级开头
            _shouldShowVipLv = _vipShowLvs[0];
        }
        else
        {
            List<int> visitedLvList = new List<int>();
            List<int> notVisitedLvList = new List<int>();
            for (int i = 0; i < _vipShowLvs.Count; i++)
            {
                if (_vipShowLvs[i] <= userVipLv)
                {
                    visitedLvList.Add(_vipShowLvs[i]);
                }
                else
                {
                    notVisitedLvList.Add(_vipShowLvs[i]);
                }
            }
            // Iterates over a copy so removing bought levels from visitedLvList does not disturb
            // the loop.
            List<int> visitedLvListTmp = new List<int>();
            foreach (int lv in visitedLvList)
            {
                visitedLvListTmp.Add(lv);
            }
            for (int i = 0; i < visitedLvListTmp.Count; i++)
            {
                int giftId = GetGiftBagData(visitedLvListTmp[i]).Id;
                if (ProxyUser.Instance.RecLogin.UserInfo.HasBoughtVipGiftBagIDList.Contains(giftId))
                {
                    visitedLvList.Remove(visitedLvListTmp[i]);
                }
            }
            if (visitedLvList.Count > 0)
            {
                _shouldShowVipLv = visitedLvList[0];
            }
            else if (notVisitedLvList.Count > 0)
            {
                _shouldShowVipLv = notVisitedLvList[0];
            }
            else
            {
                // 该分支不太可能发生
                _shouldShowVipLv = -1;
            }
        }
    }
}
