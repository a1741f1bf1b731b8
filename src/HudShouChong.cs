/*
 * Hud for the first-charge offers, with one tab button and one FirstChargePanel per charge type.
 * Tab clicks arrive through the static MainButton.OnGroupButtonClick event; the handler opens the
 * chosen panel and closes the other two. Purchase broadcasts from FirstChargeManager refresh the
 * matching panel. Init1 and AddListener subscribe and ReleaseListener undoes both, so they must be
 * paired.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HudShouChong : HudBase
{
    /// <summary>
    /// Static and shared by every instance; it starts at 9 until CalculateSpaceCount replaces it.
    /// </summary>
    public static int m_SpaceCount = 9;

    //Panel root
    public PanelEffect PanelRoot;
    public PanelEffect PanelRoot2;

    public List<MainButton> _tabBtns;

    public FirstChargePanel m_XiaShiPanel;
    public FirstChargePanel m_JueShiPanel;
    public FirstChargePanel m_ZhiZunPanel;

    public UILabel               m_DanBiLbl;                 // 单笔
    public UILabel               m_SpaceLbl;                 // 用来衡量占位对象

    private bool    _addListener2 = false;

    private FirstChargeType m_ChargeType;
    public override void Init1()
    {
        base.Init1();
        // The event is static, so the flag keeps repeated Init1 calls from adding this handler
        // twice.
        if (!_addListener2)
        {
            MainButton.OnGroupButtonClick += this.OnButtonClick;
            _addListener2 = true;
        }
    }
    public override void Init()
    {
        base.Init();
        SetData(FirstChargeType.XiaShi);
        if (PanelRoot != null)
        {
            PanelRoot.Do(0, false, null);
        }
        if (PanelRoot2 != null)
        {
            PanelRoot2.Do(0, false, null);
        }
    }

    private void CalculateSpaceCount()
    {
        if (m_DanBiLbl != null && m_SpaceLbl != null
            && !string.IsNullOrEmpty(m_DanBiLbl.text)
            && !string.IsNullOrEmpty(m_SpaceLbl.text))
        {
            // Counts how many filler labels fit across the single-purchase label, plus one: widths
            // 100 and 30 give ceil(3.33) + 1 = 5.
            m_SpaceCount = Mathf.CeilToInt(m_DanBiLbl.width * 1f / m_SpaceLbl.width) + 1;
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.FIRST_CHARGE_UPATE_AFTER_BUY.ToString(), _OnBuySuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        if (_addListener2)
        {
            MainButton.OnGroupButtonClick -= this.OnButtonClick;
            _addListener2 = false;
        }

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.FIRST_CHARGE_UPATE_AFTER_BUY.ToString(), _OnBuySuccess);
    }


    /// <summary>
    /// Tab i stands for charge type i + 1, so for type 2 only _tabBtns[1] is initialized as
    /// selected and every other tab as unselected.
    /// </summary>
    public void SetData(FirstChargeType hudShopType)
    {
        m_ChargeType = hudShopType;
        for (int i = 0; i < _tabBtns.Count; ++i)
        {
            if ((i + 1) == (int)hudShopType)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }
    }

    private void _OnBuySuccess(int chargeType)
    {
        // Only the panel of the bought type is rebuilt; values outside the three types are
        // ignored.
        switch ((FirstChargeType)chargeType)
        {
            case FirstChargeType.XiaShi:
                {
                    m_XiaShiPanel.Init();
                }
                break;
            case FirstChargeType.JueShi:
                {
                    m_JueShiPanel.Init();
                }
                break;
            case FirstChargeType.ZhiZun:
                {
                    m_ZhiZunPanel.Init();
                }
                break;
        }
    }

    private void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.FirstCharge)
        {
            // The button ID is taken as the charge type; an ID matching none of the cases still
            // updates m_ChargeType but leaves every panel as it is.
            m_ChargeType = (FirstChargeType)ID;
            switch ((FirstChargeType)ID)
            {
                case FirstChargeType.XiaShi:
                {
                    m_XiaShiPanel.Init();
                    m_JueShiPanel.Close();
                    m_ZhiZunPanel.Close();
                }
                break;
                case FirstChargeType.JueShi:
                {
                    m_JueShiPanel.Init();
                    m_XiaShiPanel.Close();
                    m_ZhiZunPanel.Close();
                }
                break;
                case FirstChargeType.ZhiZun:
                {
                    m_ZhiZunPanel.Init();
                    m_XiaShiPanel.Close();
                    m_JueShiPanel.Close();
                }
                break;
            }
        }
    }
}
