/*
 * Fills the top bar of the main HUD from ProxyUser login data: name, level, experience, silver,
 * gold, ZDL, TiLi, head, VIP level and several card and gift icons. Init builds a
 * level-to-exp-threshold table from DataManager.UserLevelData, which both SliderProgress and the
 * exp label in UpdateUI read, so Init runs before UpdateUI. AddListener and ReleaseListener pair
 * four broadcast subscriptions, each refreshing one piece: month card, VIP gift icon, head or
 * supreme card. The Invoke_ handlers route button presses to shop, VIP, head, TiLi, player-info
 * and settings huds.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix_LT.UI;

public class MainTopPanel : MonoBehaviour
{
    public UILabel PlayerName;
    public UILabel PlayerLv;
    public UILabel ZDL;
    public UILabel GoldNum;
    public UILabel SilverNum;
    public HeadItem HeadItem;
    public UILabel TiLiZhiLbl;
    public UISlider ExpSlider;
    public SliderProgress SliderProgress;
    public UILabel ExpLbl;
    public UI2DSprite VipSprite;
    public UILabel VipLbl;

    public GameObject ShouChongRoot;
    public GameObject m_SupreCardObj;
    
    public UILabel MonthCardRemindDays;
    private int _exp = 0;
    public RedPoint RedPoint_YaoQianShu;
    private List<int> _giftsData;
    private List<int> _haveBuyGiftIds;
    public UI2DSprite QVipIcon;
    /// <summary>
    /// Maps each level Id to its Exp threshold. It is rebuilt in Init, and UpdateUI looks levels up
    /// in it afterwards.
    /// </summary>
    Dictionary<int,int> progressValues = new  Dictionary<int,int>();
    /// <summary>
    /// Resets the exp baseline, builds the threshold table, starts SliderProgress and sets the
    /// initial card and ShouChongRoot visibility.
    /// </summary>
    public void Init(HudMain manager)
    {
        _exp = 0;
        if (ProxyUser.Instance.RecLogin != null)
        {
            // _exp stays 0 when there is no login data yet.
            _exp = ProxyUser.Instance.RecLogin.UserInfo.Exp;
        }
        progressValues = new Dictionary<int, int>();
        // Dictionary.Add throws if UserLevelData contains a duplicate Id.
        for (int i = 0; i < DataManager.UserLevelData.Count; i++) {
            progressValues.Add(DataManager.UserLevelData[i].Id, DataManager.UserLevelData[i].Exp);
        }
        // SliderProgress starts from the current exp using the threshold table. Later Play calls
        // in UpdateUI move it to new exp values.
        SliderProgress.Init(_exp, ExpSlider,null, null, string.Empty, progressValues);
        
        if (ProxyUser.Instance.RecLogin != null && ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard)
        {
            m_SupreCardObj.SetActive(true);
        }
        else
        {
            m_SupreCardObj.SetActive(false);
        }
        // Shown by default; NeedShowShouChong later decides the actual visibility.
        ShouChongRoot.SetActive(true);
    }

    public void AddListener()
    {
        // Each subscription has a matching release in ReleaseListener with the same message and
        // handler.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateMonthCardDisplay);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.VIP_ON_BUY_GIFT_BAG.ToString(), UpdateVipGiftIcon);
        Broadcast.BroadcastMsg.Instance.AddListener<int,ItemType>(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), OnExchangeHead);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SUPREMECARD.ToString(), _refreshSupremeCard);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateMonthCardDisplay);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.VIP_ON_BUY_GIFT_BAG.ToString(), UpdateVipGiftIcon);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, ItemType>(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), OnExchangeHead);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SUPREMECARD.ToString(), _refreshSupremeCard);
    }

    private void _refreshSupremeCard()
    {
        // Same visibility rule as in Init, re-evaluated when REFRESH_SUPREMECARD is broadcast.
        if (ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard)
        {
            m_SupreCardObj.SetActive(true);
        }
        else
        {
            m_SupreCardObj.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }
        UpdateMonthCardDisplay();
        UpdateVipGiftIcon();
        this.PlayerName.text = Common.GetShowNickName(ProxyUser.Instance.NickName);
        PlayerLv.text = ProxyUser.Instance.RecLogin.UserInfo.Lv.ToString();
        _exp = ProxyUser.Instance.RecLogin.UserInfo.Exp;

        int _lvIndex = ProxyUser.Instance.RecLogin.UserInfo.Lv;
        // Shows progress within the current level. For example, a threshold of 100 at Lv 3, 250 at
        // Lv 4 and Exp 180 gives "80/150". The current level must exist in progressValues, or the
        // lookup throws.
        string _exp1 = (_exp -progressValues[_lvIndex]).ToString();
        int _nextLvIndex = _lvIndex + 1;
        string _exp2 = "--";
        // At a level with no next threshold, the label reads like "80/--".
        if (progressValues.ContainsKey(_nextLvIndex))
        {
            _exp2 = (progressValues[_nextLvIndex] - progressValues[_lvIndex]).ToString();
        }
        ExpLbl.text = string.Format("{0}/{1}",_exp1, _exp2);

        float _silver = ProxyUser.Instance.RecLogin.UserInfo.Silver;

        // Up to 999999, silver is shown in full. Above that it is shown in units of 10000 with one
        // decimal and a "w" suffix: 1234567 gives 123 plus 0.4567, shown as "123.5w".
        if (_silver <= 999999)
        {
            SilverNum.text = _silver.ToString();
        }
        else
        {
            SilverNum.text = (Mathf.Floor(_silver / 10000) + (_silver % 10000) / 10000).ToString("0.0") + "w";
        }

        float _gold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        // Gold is truncated to int and then formatted by Common.GetEasyNumStr.
        GoldNum.text = Common.GetEasyNumStr((int)_gold);

        this.ZDL.text = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, 
            ProxyUser.Instance.RecLogin.UserInfo.Defence, 
            ProxyUser.Instance.RecLogin.UserInfo.Health).ToString();

        this.TiLiZhiLbl.text =ProxyUser.Instance.RecLogin.UserInfo.TiLi.ToString()+ "/" + Common.GetTiLiMaxValue();

        this.SliderProgress.Play(ProxyUser.Instance.RecLogin.UserInfo.Exp);

        this.HeadItem.SetData(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon, ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame, 0, 0);
        if (VipLbl != null)
            VipLbl.text = ProxyUser.Instance.RecLogin.UserInfo.VipLv.ToString();

        // NeedShowShouChong runs after a 0.1 s MonoBehaviour.Invoke delay rather than inline.
        Invoke("NeedShowShouChong", 0.1f);
    }

    public void OnExchangeHead(int id, ItemType _type)
    {
        this.HeadItem.SetData(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon, ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame, 0, 0);
    }

    private void InvokeOpenHudBuyGemAndCoin(HudShopType type)
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }

        // Shared by the currency buttons: the same unlock gate, then the shop opens on the
        // requested tab.
        HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        if (hud != null)
            hud.SetData(type);
    }

    public void Invoke_OpenYaoQianShu()
    {
        // Delegates to the nest common panel through HudMain's instance instead of opening a hud
        // here.
        HudMain.Instance.NestCommonPanel.Invoke_OpenBuySilver();
    }

    public void Invoke_OpenWorldBoss()
    {
        // Outside the world boss open time, only a tip is shown.
        if (!Singleton<ProxyWorldBoss>.Instance.IsInOpenTime())
        {
            HudTips.Instance.PlayTip("不在活动时间内");
            return;
        }

        HudManager.Instance.OpenHud(HudType.HudWorldBoss, false, null, true);
    }

    public void Invoke_OpenHeadManager()
    {
        HudHeadManager hud = HudManager.Instance.OpenHud(HudType.HudHeadManager, false, null, true) as HudHeadManager;
        // Opens the head manager on the HeadFrame tab.
        hud.SetData(HeadHudType.HeadFrame);
    }

    public void Invoke_BuySilver()
    {
        InvokeOpenHudBuyGemAndCoin(HudShopType.ZhaoCai);
    }

    public void Invoke_BuyGold()
    {
        ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
    }

    public void Invoke_BuyTiLi()
    {
        HudBuyTips obj = HudManager.Instance.OpenHud(HudType.HudBuyTips, true, null, true) as HudBuyTips;
        // The buy-tips panel is set up for TiLi refresh.
        obj.SetData(VipRefreshType.TiLiRefresh);
    }

    //   可打开
    public void Invoke_OpenHudPlayerInfo()
    {
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(delegate { HudManager.Instance.OpenHud(HudType.HudPlayerInfo, false, null, true); });
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudPlayerInfo, false, null, true);
    }

    public void Invoke_OpenVipGiftBagPanel()
    {
        ProxyVip.Instance.OpenVipPrivilegePanel(HudType.None);
    }

    public void NeedShowShouChong()
    {
        // While VipShop is locked, ShouChongRoot is hidden regardless of purchases.
        if (!SystemUtil.IsUnlockSystem(SystemType.VipShop))
        {
            ShouChongRoot.SetActive(false);
            return;
        }

        // The list of DoubleByFirst gift ids is built once and reused on later calls.
        if (_giftsData == null)
        {
            _giftsData = new List<int>();
            for (int _i = 0, _length = DataManager.GiftBagData.Count; _i < _length; _i ++)
            {
                if (DataManager.GiftBagData[_i].DoubleByFirst)
                {
                    _giftsData.Add(DataManager.GiftBagData[_i].Id);
                }
            }
        }
        _haveBuyGiftIds = ProxyUser.Instance.GetHasBuyGiftBagIds();
        int _target = 0;
        foreach (int i in _giftsData)
        {
            if (_haveBuyGiftIds.Contains(i))
            {
                _target++;
            }
        }
        // The root stays visible while any DoubleByFirst gift is unbought. With 3 such gifts and 2
        // bought it shows; with all 3 bought it hides. With no such gifts both counts are 0, so it
        // is hidden.
        if (_target != _giftsData.Count)
        {
            ShouChongRoot.SetActive(true);
        }
        else
        {
            ShouChongRoot.SetActive(false);
        }

    }

    public void Invoke_OpenMonthCardGiftBag()
    {
        ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
    }

    public void Invoke_OpenSupremeCard()
    {
        // Supreme card holders go to the VIP recharge panel; others get the HudSupremeCard screen.
        if (ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard)
        {
            ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudSupremeCard, false, null, true);
        }   
    }

    public void UpdateMonthCardDisplay()
    {
        // The remaining-days label is hidden at 0 or below, but its text is still updated.
        MonthCardRemindDays.gameObject.SetActive(ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime > 0 ? true : false);
        MonthCardRemindDays.text = string.Format("剩{0}天",ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime.ToString());
    }

    public void Invoke_OpenSystemSetting()
    {
        HudManager.Instance.OpenHud(HudType.HudSystemSetting, false, null, true);
    }

    public void UpdateVipGiftIcon(int id)
    {
        // The broadcast id is not used; the icon is rebuilt from ShouldShowVipLv.
        UpdateVipGiftIcon();

    }

    public void UpdateVipGiftIcon()
    {
        string _spriteName = string.Empty;
        // A ShouldShowVipLv of -1 selects "Q_Other". Otherwise, level 3 for example loads "Q_V3"
        // from the Textures "$Vip" folder.
        if (ProxyVip.Instance.ShouldShowVipLv == -1)
        {
            _spriteName = "Q_Other";
        }
        else
        {
            _spriteName = "Q_V" + ProxyVip.Instance.ShouldShowVipLv.ToString();
        }
        QVipIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Vip/" + _spriteName);
        if (QVipIcon != null)
        {
            QVipIcon.MakePixelPerfect();
        }
    }

    // 打开积分购买礼包界面或者礼包购买功能
    public void Invoke_OpenVipGift()
    {
        // If no gift bag exists for the shown VIP level, the HudVip gift-bag tab opens; otherwise
        // the gift popup is shown directly.
        GiftBagData _giftBagData = ProxyVip.Instance.GetGiftBagData(ProxyVip.Instance.ShouldShowVipLv);
        if (_giftBagData == null)
        {
            HudVip hud = HudManager.Instance.OpenHud(HudType.HudVip, false, null, true) as HudVip;
            hud.SetData(HudVipShopType.GiftBag);
        }
        else
        {
            Common.PopNormalGift(_giftBagData);
        }
    }

}
