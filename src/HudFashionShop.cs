/*
 * Hosts the fashion shop, with one middle panel per tab for weapons and outfits plus a preview
 * panel. Tab handlers toggle the panels and call SetData, which records the current type, fills
 * that panel, and refreshes it. Coin-change broadcasts refresh only the current panel. A
 * gain-fashion broadcast refreshes both panels and requests fresh stats. AddListener and
 * ReleaseListener register and remove the same three delegates.
 */
using System.Collections;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class HudFashionShop : HudBase
{
    ItemType _curFashionType;
    public ItemType CurFashionType
    {
        get
        {
            return _curFashionType;
        }
    }

    public FashionShopMiddlePanel FashionShopWeaponPanel;
    public FashionShopMiddlePanel FashionShopSkinPanel;

    public FashionPreviewPanel FashionPreviewPanel; // 外观 - 预览面板

    public List<MainButton> _tabBtns;

    /// <summary>
    /// Static and shared across instances. Shop items write it when jumping to the character
    /// screen. It starts as None.
    /// </summary>
    public static ItemType FashionShopToXiaKeItemType = ItemType.None; // 时装商店 -> 侠客界面 保存需要切换至的 装备类型


    public override void Init1()
    {
        base.Init1();
        FashionShopWeaponPanel.Init(this);
        FashionShopSkinPanel.Init(this);
        FashionPreviewPanel.ClosePanel();
    }
    /// <summary>
    /// Waits one frame, then defaults to the outfit tab only if both panels are still active,
    /// meaning no tab has been chosen yet. It waits one more frame before the completion callback.
    /// </summary>
    public override IEnumerator InitByCoroutine()
    {
        yield return null;

        if (FashionShopWeaponPanel.gameObject.activeSelf && FashionShopSkinPanel.gameObject.activeSelf)
        {
            OpenPanel(ItemType.Skin);
        }
        yield return null;
        InitByCoroutineCallback();
    }
    public void OpenPanel(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            Invoke_WeaponPanel();
        }
        else if (itemType == ItemType.Skin)
        {
            Invole_SkinPanel();
        }
    }

    /// <summary>
    /// Types other than Weapon and Skin set the field but fill no panel.
    /// </summary>
    public void SetData(ItemType itemType)
    {
        _curFashionType = itemType;
        if (_curFashionType == ItemType.Weapon)
        {
            FashionShopWeaponPanel.SetData(ItemType.Weapon);
        }
        if (_curFashionType == ItemType.Skin)
        {
            FashionShopSkinPanel.SetData(ItemType.Skin);
        }
        UpdateUI();
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_WEAPON_COIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SKIN_COIN.ToString(), UpdateUI);
    }
    /// <summary>
    /// Must remove exactly the delegates added in AddListener, or broadcasts would keep calling
    /// into a closed hud.
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_WEAPON_COIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SKIN_COIN.ToString(), UpdateUI);
    }

    /// <summary>
    /// Refreshes only the panel of the current type. With None, nothing is refreshed.
    /// </summary>
    public void UpdateUI()
    {
        if (_curFashionType == ItemType.Weapon)
        {
            FashionShopWeaponPanel.UpdateUI();
        }
        if (_curFashionType == ItemType.Skin)
        {
            FashionShopSkinPanel.UpdateUI();
        }
    }

    /// <summary>
    /// _tabBtns[0] is the weapon tab and [1] the outfit tab, so the list needs at least two
    /// entries.
    /// </summary>
    public void Invoke_WeaponPanel()
    {
        _tabBtns[0].Init(true);
        _tabBtns[1].Init(false);
        FashionShopSkinPanel.gameObject.SetActive(false);
        FashionShopWeaponPanel.gameObject.SetActive(true);
        SetData(ItemType.Weapon);
    }

    public void Invole_SkinPanel()
    {
        _tabBtns[0].Init(false);
        _tabBtns[1].Init(true);
        FashionShopSkinPanel.gameObject.SetActive(true);
        FashionShopWeaponPanel.gameObject.SetActive(false);
        SetData(ItemType.Skin);
    }

    /// <summary>
    /// Both panels refresh whichever is visible, and the received id is not used.
    /// </summary>
    public void OnGainFashion(int fashionId)
    {
        FashionShopWeaponPanel.OnGainFashion();
        FashionShopSkinPanel.OnGainFashion();
        // 刷新面板
        ProxyUser.Instance.ReqAttackDefenceHealth(false);
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
