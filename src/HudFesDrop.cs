/*
 * Festival drop activity screen that shows the activity times, description and the held count of
 * the exchange item, and links to levels, the shop, the rules and the rank list. Init1 caches the
 * activity record and loads the background and exchange icon, and Init fills the labels.
 * Contributing opens HudFastBuyPanel in OK-callback mode, with the exchange item as the cost at 1
 * per unit. It sends an integral update, and only after that succeeds does it call Invoke_Buy to
 * spend the items. It then broadcasts a refresh that this panel listens for to redraw the held
 * count.
 */
using System;
using UnityEngine;
using Broadcast;
using DG.Tweening;

public class HudFesDrop : HudBase
{
    public UITexture m_Texture;
    public LoadImageController m_ImgCtrl;
    public UILabel m_ContributeTimeLbl;
    public UILabel m_HuoDongTimeLbl;
    public UILabel m_HuoDongDesLbl;
    public UILabel m_ExchangeItemNumLbl;
    public UI2DSprite m_ExchangeItemSprite;

    public GameObject m_RulePanel;                      // 规则版

    public GameObject m_ContributeObjRoot;          // 进贡的按钮，用来设置是否显示
    public GameObject m_ContributeTimeObjRoot;  // 进贡的活动时间设置 

    /// <summary>
    /// Set in Init1 and read by most handlers; several of them check it for null.
    /// </summary>
    private LevelFesDropActivity m_FesDropAct;
    public GameObject RankParent;
    public RankRolePanelBase m_RankPanel;               // 排行榜界面

    public override void AddListener()
    {
        base.AddListener();

        // Paired with ReleaseListener so the held count redraws whenever a contribution broadcasts
        // the refresh.
        BroadcastMsg.Instance.AddListener(MSG_HUD.FESTIVAL_DROP_REFRESH_EXCHANGE_ITEM.ToString(), _OnUpdateExchangeItemNum);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.FESTIVAL_DROP_REFRESH_EXCHANGE_ITEM.ToString(), _OnUpdateExchangeItemNum);
    }

    private void _UpdateContributeObj()
    {
        if (m_FesDropAct == null)
        {
            return;
        }

        // An exchange item ID of 0 hides both the contribute button and its time label.
        bool bContributeOpen = (m_FesDropAct.ExchangeItemID != 0);
        if (m_ContributeObjRoot != null)
        {
            m_ContributeObjRoot.SetActive(bContributeOpen);
        }
        if (m_ContributeTimeObjRoot != null)
        {
            m_ContributeTimeObjRoot.SetActive(bContributeOpen);
        }
    }

    public override void Init1()
    {
        base.Init1();

        // _UpdateUI and the handlers dereference this cached record.
        m_FesDropAct = ProxyUser.Instance.RecServerControl.FesDropActivity;

        string imgName = m_FesDropAct.ActivityInfo.BgImg;
        // With no image configured the method returns early, so the exchange item icon is not set
        // either.
        if (string.IsNullOrEmpty(imgName))
        {
            Debug.LogError("节日掉落活动没有配置图片");
            return;
        }

        string imgPath = Common.GetResourcePath(ResourceSystemType.HuoDong)
            + imgName + ".zip";

        m_ImgCtrl.LoadImage(imgPath, "HuoDong/Pic", imgName, TextureFormat.ETC_RGB4, false, () =>
        {
        });

        NewItemData itemData = Ex.GetObject(DataManager.NewItemData, m_FesDropAct.ExchangeItemID);
        // A missing item record leaves the sprite unchanged.
        if(itemData != null)
        {
            m_ExchangeItemSprite.sprite2D =
                    Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + itemData.IconName, false);
        }
    }

    public override void Init()
    {
        base.Init();

        _UpdateUI();
    }

    void _UpdateUI()
    {
        m_ContributeTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(
                        m_FesDropAct.ActivityInfo.StartTime, m_FesDropAct.ActivityInfo.EndTime, false, "进贡时间");
        m_HuoDongTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI
            (m_FesDropAct.DropStartTime, m_FesDropAct.DropEndTime, false, "掉落时间");
        // Turns literal backslash-n pairs from the configured text into real line breaks.
        m_HuoDongDesLbl.text = m_FesDropAct.ActivityInfo.Description.Replace(@"\n", "\n");
        m_ExchangeItemNumLbl.text = Common.GetItemNumber(m_FesDropAct.ExchangeItemID).ToString();

        _UpdateContributeObj();
    }

    /// <summary>
    /// Handler for the refresh broadcast; it updates only the held count.
    /// </summary>
    void _OnUpdateExchangeItemNum()
    {
        m_ExchangeItemNumLbl.text = Common.GetItemNumber(m_FesDropAct.ExchangeItemID).ToString();
    }

    public void Invoke_GotoMaoXian()
    {
        Singleton<HuoDongFesDropManager>.Instance.GotoActivity(LevelSystemType.AdventureLevel);
        
    }

    public void Invoke_GotoWaiZhuan()
    {
        // A locked system shows its lock tip instead of navigating.
        if(!SystemUtil.IsUnlockSystem(SystemType.WaiZhuan))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WaiZhuan));
            return;
        }
        Singleton<HuoDongFesDropManager>.Instance.GotoActivity(LevelSystemType.AdventureLevel_Hard);
    }

    public void Invoke_GotoXiaKeDao()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.EliteSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.EliteSystem));
            return;
        }
        Singleton<HuoDongFesDropManager>.Instance.GotoActivity(LevelSystemType.EliteLevel);
    }

    public void Invoke_OpenContributePanel()
    {
        // An unregistered or unnamed user registers the device first, and the panel opens from the
        // completion callback.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() => 
            {
                _OpenContributePanel();
            });
            return;
        }

        _OpenContributePanel();
    }

    private void _OpenContributePanel()
    {
        // The activity is rechecked here because the registration step can delay this call.
        if (m_FesDropAct == null || m_FesDropAct.FilterActivity())
        {
            HudTips.Instance.PlayTip("活动时间已过，请大侠改日再来！");
            return;
        }

        int itemNumberInGroup = 1;
        int curNumber = Common.GetItemNumber(m_FesDropAct.ExchangeItemID);

        // The default count is 1, or 0 when none are held; Invoke_Buy refuses a count of 0.
        if(curNumber <= 0)
        {
            itemNumberInGroup = 0;
        }

        HudFastBuyPanel fastBuy =
            HudManager.Instance.OpenHud(HudType.HudFastBuyPanel, false, null, true) as HudFastBuyPanel;
        // The limit equals the held count, so a user cannot contribute more than they own.
        int maxCanBuy = Common.GetItemNumber(m_FesDropAct.ExchangeItemID);
        fastBuy.SetData_GroupBuy(
            25
            , SourceGetChineseType.NONE
            , SourceUseChineseType.NONE
            , buyItemNumberInGroup: 1
            , multiNum: 10
            , costItemID: m_FesDropAct.ExchangeItemID
            , costUnitPrice: 1
            , limitBuyCount: maxCanBuy
            , titleName: "兑换贡献值"
            , defaultBuyCount: itemNumberInGroup
            , okCallback: (int buyNum) =>
            {

                if (m_FesDropAct == null || m_FesDropAct.FilterActivity())
                {
                    HudTips.Instance.PlayTip("活动时间已过，请大侠改日再来！");
                    return;
                }

                Singleton<HuoDongFesDropManager>.Instance.ReqUpdateIntegral(ProxyUser.Instance.RecLogin.UserInfo.m_FesDropRankIntegral + buyNum, 
                    () => 
                {
                    fastBuy.Invoke_Buy();
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.FESTIVAL_DROP_REFRESH_EXCHANGE_ITEM.ToString());
                },(int errorCode) => 
                {
                    // On failure nothing is spent and the picker stays open.
                    HudTips.Instance.PlayTip("请检查网络状况");
                    HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
                });
            });
        // Called after the setup because _CommonSetDataWithIcon resets the OK text.
        fastBuy.SetOKStr("进贡");
    }

    public void Invoke_OpenRulePanle()
    {
        m_RulePanel.transform.localScale = Vector3.zero;
        m_RulePanel.SetActive(true);
        m_RulePanel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void Invoke_CloseRulePanel()
    {
        m_RulePanel.SetActive(false);
    }

    public void Invoke_OpenRankPanel()
    {
        if (m_FesDropAct == null || m_FesDropAct.FilterActivity())
        {
            HudTips.Instance.PlayTip("排行榜活动未开启，请大侠改日再来！");
            return;
        }

        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            // Registration is requested without a continuation, so the user must tap again
            // afterwards.
            ProxyUser.Instance.ReqRegDevice();
            return;
        }

        Singleton<HuoDongFesDropManager>.Instance.ReqGetRankList(
            new Callback(_ReqSuccessCallBack),
            new Action<int>(_RequestRankFailedCallback));
        // The wait panel opens after the request is sent; both the success and the failure
        // callbacks close it.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true);
    }

    public void Invoke_CloseRankPanel()
    {
        m_RankPanel.gameObject.SetActive(false);
        RankParent.SetActive(false);
    }

    public void Invoke_OpenShop()
    {
        if (!m_FesDropAct.ShopInfo.IsOpen)
        {
            HudTips.Instance.PlayTip("商店未开启");
            return;
        }
        HudFesDropShop hud = HudManager.Instance.OpenHud(HudType.HudFesDropShop, false, null, true) as HudFesDropShop;
        // Records HudFesDrop as formerHud on NestCommonPanel.
        HudMain.Instance.NestCommonPanel.formerHud = HudType.HudFesDrop;
    }

    private void _ReqSuccessCallBack()
    {
        // Shows and initialises the rank panel, pops it in with the same scale tween, then closes
        // the wait panel.
        RankParent.SetActive(true);
        m_RankPanel.gameObject.SetActive(true);
        m_RankPanel.Init();
        m_RankPanel.AnimRoot.transform.localScale = Vector3.zero;
        m_RankPanel.AnimRoot.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true);
    }

    private void _RequestRankFailedCallback(int errorResult)
    {
        HudTips.Instance.PlayTip("网络连接错误，请重试！");
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true);
    }
}
