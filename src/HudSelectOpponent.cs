/*
 * Shows the points-match opponent list next to the player's own three cards, tier, rank, points
 * and team power. Init1 sends a get-opponent request. OnGetOpponent runs from InitByCoroutine or
 * the JIFENSHAI_GET_OPPONENT broadcast, rebuilds the pooled opponent rows and the card display,
 * then calls UpdateUI to fill the labels. Invoke_Refresh checks a silver cost that grows with the
 * refresh count, then shows the waiting flags and hides the grid while a refresh request is sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudSelectOpponent : HudBase
{
    public GameObject QueDingFlag;
    public GameObject WaitReqFlag;
    public GameObject BigWaitReqFlag;
    public Transform Grid;
    public Transform MeFigheterRoot;
    /// <summary>
    /// Tracks the borrowed rows so ReturnResource can give them back to the pool.
    /// </summary>
    List<SelectOpponentItem> _items = new List<SelectOpponentItem>();

    private UserIntegralData _data;
    public Transform DuanWeiItemRoot;
    private DuanWeiItem DuanWeiItem;
    public UILabel m_duabweiname;
    public UILabel m_rank;
    public UILabel m_point;
    public UILabel m_cppoint;
    public int m_width;

    public UILabel RefreshCost;

    //初始化界面
    public override void Init1()
    {
        base.Init1();
        ReqWeb();
    }

    #region 数据请求

    public override void ReqWeb()
    {
        base.ReqWeb();
        ReqJiFenShaiGetOpponent req = new ReqJiFenShaiGetOpponent();
        AddReq(req);
        HttpRequest();
    }
    #endregion

    private void OnGetOpponent()
    {
        // Earlier rows go back to the pool first, so repeated responses do not stack rows.
        ReturnResource();
        for (int i = 0; i < ProxyUser.Instance.RecJiFenShaiGetOpponent.Adversary.Count; ++i)
        {
            GameObject go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$Items/SelectOpponentItem");
            SelectOpponentItem item = go.GetComponent<SelectOpponentItem>();
            item.Init(this);
            _items.Add(item);
            item.transform.parent = Grid.transform;
            // Each row sits 82 units below the previous one. For example, the third row is at y
            // -164.
            item.transform.localPosition = new Vector3(0, -82 * i, 0);
            item.transform.localScale = new Vector3(.9f, .9f, .9f);
            item.UpdateUI(ProxyUser.Instance.RecJiFenShaiGetOpponent.Adversary[i]);
        }
        // The player's card display is returned and borrowed again from the current integral data.
        Common.ReturnCardItems(MeFigheterRoot.gameObject);
        Common.BorrowCardItems(
            new List<CardInfo> {
                ProxyUser.Instance.RecGetUserIntegralData.info.Card1,
                ProxyUser.Instance.RecGetUserIntegralData.info.Card2,
                ProxyUser.Instance.RecGetUserIntegralData.info.Card3 },
            MeFigheterRoot, 103f, 0.9f);
        WaitReqFlag.gameObject.SetActive(false);
        QueDingFlag.gameObject.SetActive(true);
        Grid.gameObject.SetActive(true);
        BigWaitReqFlag.gameObject.SetActive(false);
        UpdateRefreshCostDisplay();
        UpdateUI();
    }

    /// <summary>
    /// Null entries are skipped, and the list is replaced with a new one instead of being cleared.
    /// </summary>
    public void ReturnResource()
    {
        if (_items == null)
            return;
        for (int i = 0; i < _items.Count; ++i)
        {
            if (_items[i] != null)
            {
                Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud.ToString() + "/$Items/SelectOpponentItem", _items[i].gameObject);
            }
        }
        _items = new List<SelectOpponentItem>();
    }

    void OnDestroy()
    {
        // Gives pooled rows back when this object is destroyed, so they are not lost with it.
        ReturnResource();
    }

    #region 初始化重载

    /// <summary>
    /// 初始化
    /// </summary>
    public override IEnumerator InitByCoroutine()
    {
        // Draws from the opponent data ProxyUser already holds, waits one frame, then signals
        // completion.
        OnGetOpponent();
        yield return null;
        InitByCoroutineCallback();
    }

    #endregion

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void UpdateUI()
    {
        // Stops if there is no integral data. Otherwise it looks up the tier for the current
        // points and fills the labels.
        _data = ProxyUser.Instance.RecGetUserIntegralData.info;
        if (_data == null)
            return;
        UpdateRefreshCostDisplay();
        ParagraphData duanweiInfo = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, _data.point);
        Common.CreateDuanWeiIcon(duanweiInfo, DuanWeiItemRoot, ref DuanWeiItem, false);
        m_duabweiname.text = duanweiInfo.AwardName;
        m_rank.text = _data.rank.ToString();
        m_point.text = _data.point.ToString();

        //取战斗评分
        UserInfo MeInfo = ProxyUser.Instance.RecLogin.UserInfo;
        UserIntegralData userInfo = ProxyUser.Instance.RecGetUserIntegralData.info;
        // Team power combines the logged-in user's attack, defence and health with the three
        // integral cards.
        int cppoint = Common.CalculateTeamFightingCapacity(MeInfo.Attack, MeInfo.Defence, MeInfo.Health, userInfo.Card1, userInfo.Card2, userInfo.Card3);
        m_cppoint.text = cppoint.ToString();


        WaitReqFlag.gameObject.SetActive(false);
        QueDingFlag.gameObject.SetActive(true);
        Grid.gameObject.SetActive(true);
        BigWaitReqFlag.gameObject.SetActive(false);
    }

    public void UpdateRefreshCostDisplay()
    {
        int refreshcount = ProxyUser.Instance.GetJiFenShaiRefreshCount();
        // The cost is the base cost times one more than the refreshes already done. For example,
        // with base cost B and two refreshes so far, the label shows 3B.
        RefreshCost.text = (Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST) * (refreshcount + 1)).ToString();
    }

    #region 刷新

    public void Invoke_Refresh()
    {
        int refreshcount = ProxyUser.Instance.GetJiFenShaiRefreshCount();
        // When silver is short, the buy panel opens with the shortfall, for example a cost of 150
        // against 100 silver passes 50, and no request is sent.
        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST) * (refreshcount + 1))
        {
            HudBuyGoldOrSilver Hud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            Hud.SetData(2, ((int)Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST)) * (refreshcount + 1) - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.JiFenShai);
            return;
        }
        WaitReqFlag.gameObject.SetActive(true);
        QueDingFlag.gameObject.SetActive(false);
        Grid.gameObject.SetActive(false);
        BigWaitReqFlag.gameObject.SetActive(true);
        ReqJiFenShaiRefreshOpponent req = new ReqJiFenShaiRefreshOpponent();
        // Sent directly on the request object instead of through AddReq and HttpRequest as in
        // ReqWeb.
        req.HttpRequest();
    }
    #endregion

    #region 消息监听

    /// <summary>
    /// 添加数据监听
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString(), OnGetOpponent);
    }

    /// <summary>
    /// 移除数据监听
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString(), OnGetOpponent);
    }

    #endregion

    #region 界面事件

    /// <summary>
    /// 点击确定关闭按键
    /// </summary>
    public override void Invoke_Close()
    {
        // Opens HudIntegralMatch and does not call the base close.
        HudManager.Instance.OpenHud(HudType.HudIntegralMatch);
    }


    #endregion
}
