/*
 * Shows a tabbed shop whose label displays the user's bag count of item 7006, and refreshes it on
 * REFRESH_WEAPONSPOTS. Init1 subscribes once to the static MainButton.OnGroupButtonClick event,
 * with _addListener2 guarding against double subscription, then selects Page1. RoyalDuelShop
 * button clicks open the page panel whose PageType equals the click ID and close the rest.
 * ReleaseListener removes the static subscription, so a later Init1 can add it again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 神兵擂台Boss商店
/// </summary>
public class HudWeaponIntegralShop : HudBase
{
    [SerializeField]
    public List<MainButton> _tabBtns;

    public List<WeaponIntegralShopPagePanel> m_PagePanelList;

    public UILabel JiFengLbl;

    private bool _addListener2 = false;

    private RoyalDuelShopPageType m_curPageType;

    public void SetData(RoyalDuelShopPageType pageType)
    {
        m_curPageType = pageType;

        for (int i = 0; i < _tabBtns.Count; i++)
        {
            // Tabs are matched by position: tab i is selected when i + 1 equals the page enum's
            // value.
            if (i + 1 == (int)pageType)
            {
                _tabBtns[i].Init(true);
                continue;
            }

            _tabBtns[i].Init(false);
        }

        UpdateUI();
    }

    public override void Init1()
    {
        base.Init1();
        if (!_addListener2)
        {
            MainButton.OnGroupButtonClick += OnButtonClick;
            _addListener2 = true;
        }
        SetData(RoyalDuelShopPageType.Page1);
    }

    public void UpdateUI()
    {
        // Shows "0" when item 7006 has no bag entry.
        JiFengLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(7006) ? ProxyUser.Instance.RecLogin.UserInfo.Bag[7006].ToString() : "0";
    }

    public override void Init()
    {
        base.Init();
    }

    void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.RoyalDuelShop)
        {
            var count = m_PagePanelList.Count;

            for (int i = 0; i < count; i++)
            {
                if ((int)m_PagePanelList[i].PageType == ID)
                {
                    m_PagePanelList[i].Init();
                    continue;
                }

                m_PagePanelList[i].Close();
            }

            // Only the click handler and SetData set the current page type.
            m_curPageType = (RoyalDuelShopPageType)ID;
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_WEAPONSPOTS.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_WEAPONSPOTS.ToString(), UpdateUI);

        if (_addListener2)
        {
            MainButton.OnGroupButtonClick -= OnButtonClick;
            _addListener2 = false;
        }
    }
}
