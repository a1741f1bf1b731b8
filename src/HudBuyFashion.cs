/*
 * Popup for buying one weapon or outfit with the matching coin. Init creates the embedded
 * FashionItem once and plays the open animation. SetData fills it and calls UpdataUI, which picks
 * the coin type, compares the owned count with the price, and shows either the buy button or a
 * go-to button with a shortage tip. Invoke_Buy sends the purchase request and closes. Invoke_GoTo
 * closes the popup and any shop or character screen, then opens the weapon lottery or the activity
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HudBuyFashion : HudBase
{
    public Transform PanelRoot;
    public GameObject ItemRoot;
    [HideInInspector]
    public FashionItem FashionItem;
    FashionData _fashionData;
    ItemType _fashionType;
    public UILabel Content;
    public UI2DSprite HaveCoinSprite;
    public UI2DSprite CostCoinSprite;
    public UILabel CostNum;
    public UILabel HaveCoinNum;
    public UILabel NotEnoughTips;
    public GameObject BuyBtn;
    public GameObject GoToBtn;


    public GameObject InfoRoot;

    public UILabel TitleLbl;

    public override void Init()
    {
        base.Init();

        // The item is instantiated only on the first Init of this hud instance. Later Inits reuse
        // it.
        if (FashionItem == null)
        {
            GameObject item = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/$Items/FashionItem", CacheResType.None)) as GameObject;
            FashionItem = item.GetComponent<FashionItem>();
            FashionItem.transform.parent = ItemRoot.transform;
            FashionItem.transform.localPosition = Vector3.zero;
            FashionItem.transform.localScale = new Vector3(0.89f, 0.89f, 0.89f);
        }

        // The panel starts at zero scale and grows to full size over 0.2 seconds with an OutBack
        // overshoot.
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// Must follow Init, since FashionItem is created there.
    /// </summary>
    public void SetData(FashionData data, ItemType itemType)
    {
        _fashionData = data;
        _fashionType = itemType;
        FashionItem.Init(this, _fashionData, 1.4f);
        FashionItem.SetData(_fashionData, true, false);
        UpdataUI();
    }
    public void UpdataUI()
    {
        // The embedded item's own cost widget is always hidden, because this popup shows the price
        // in CostNum instead.
        FashionItem.CostItemDisplayRoot.SetActive(false);

        FashionData.GetFashionType getFashionType = (FashionData.GetFashionType)FashionUtil.GetFashionEquipType(_fashionData, _fashionType);

        // getFashionType == 不为 非兑换
        // GetBySpecialPath 不为 默认获取途径
        if (getFashionType != FashionData.GetFashionType.NoChange || _fashionData.GetBySpecialPath > 0)
        {
            InfoRoot.SetActive(false);
        }
        else
        {
            InfoRoot.SetActive(true);
        }

        int costNum = 0;
        int haveNum = 0;

        // For any type other than Weapon or Skin, both counts stay 0 and the sprites are
        // untouched. The check below then passes and the buy button shows.
        if (_fashionType == ItemType.Weapon)
        {
            costNum = _fashionData.CostThisCoin;
            haveNum = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin;
            
            HaveCoinSprite.sprite2D = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$Goods/WeaponCoin", false);
            CostCoinSprite.sprite2D = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$Goods/WeaponCoin", false);
        }
        if (_fashionType == ItemType.Skin)
        {
            costNum = _fashionData.CostThisCoin;
            haveNum = ProxyUser.Instance.RecLogin.UserInfo.SkinCoin;
            
            HaveCoinSprite.sprite2D = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$Goods/SkinCoin", false);
            CostCoinSprite.sprite2D = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$Goods/SkinCoin", false);
        }

        CostNum.text = costNum.ToString();
        HaveCoinNum.text = haveNum.ToString();
        Content.text = _fashionData.Describe;

        // 判断神兵币/时装币是否足够
        if (haveNum >= costNum)
        {
            NotEnoughTips.gameObject.SetActive(false);
            GoToBtn.SetActive(false);
            BuyBtn.SetActive(true);
        }
        else
        {
            NotEnoughTips.gameObject.SetActive(true);
            if (_fashionType == ItemType.Weapon)
            {
                NotEnoughTips.text = "神兵币不足通过抽奖获取";
            }
            else if (_fashionType == ItemType.Skin)
            {
                NotEnoughTips.text = "时装币不足通过活动获取";
            }

            BuyBtn.SetActive(false);
            GoToBtn.SetActive(true);
        }

        if (_fashionType == ItemType.Weapon)
        {
            TitleLbl.text = "购买神兵";
        }
        else if (_fashionType == ItemType.Skin)
        {
            TitleLbl.text = "购买套装";
        }
    }

    public void Invoke_Buy()
    {
        // This default also applies to types other than Weapon and Skin.
        ItemType buyItemType = ItemType.WeaponCoin;
        if (_fashionType == ItemType.Weapon)
        {
            buyItemType = ItemType.WeaponCoin;
        }
        else if(_fashionType == ItemType.Skin)
        {
            buyItemType = ItemType.SkinCoin;
        }

        // Sends the fashion id, coin type and price from the data, then closes at once without
        // waiting for a reply.
        ProxyUser.Instance.ReqGainFashion(_fashionData.Id, buyItemType, _fashionData.CostThisCoin, _fashionType);

        HudManager.Instance.CloseHud(this.HudType);
    }

    /// <summary>
    /// 跳转至神兵/时装(活动?)
    /// </summary>
    public void Invoke_GoTo()
    {
        // When the nested panel currently shows the character or shop screen, that screen is
        // closed without animation so the destination replaces it.
        if (HudMain.Instance != null
            && HudMain.Instance.NestCommonPanel != null
            && HudMain.Instance.NestCommonPanel.CurHud != null)
        {
            if (HudMain.Instance.NestCommonPanel.CurHud.HudType == HudType.HudXiaKe)
            {
                HudManager.Instance.CloseHud(HudType.HudXiaKe, false);
            }
            else if (HudMain.Instance.NestCommonPanel.CurHud.HudType == HudType.HudFashionShop)
            {
                HudManager.Instance.CloseHud(HudType.HudFashionShop, false);
            }
        }

        if (_fashionType == ItemType.Weapon)
        {
            HudManager.Instance.CloseHud(HudType, true);
            // 获取 arrLotteryInfo
            List<GiftBagData> arrCurWeaponLotterys = ProxyUser.Instance.HandleRefreshWeaponLottery();
            // 打开 神兵-抽奖...
            ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(arrCurWeaponLotterys);
        }
        else if (_fashionType == ItemType.Skin)
        {
            HudManager.Instance.CloseHud(HudType, true);
            // Opened asynchronously. The callback selects the ChongZhi panel only after the hud
            // has loaded.
            HudManager.Instance.OpenHudAsync(HudType.HudHuoDong, false, (hud) =>
            {
                HudHuoDong huodong = hud as HudHuoDong;
                huodong.OpenPanel(HuoDongType.ChongZhi); 
            });
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
