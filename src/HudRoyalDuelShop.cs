/*
 * Shows the royal duel shop window, whose tab buttons switch between page panels. Init1 subscribes
 * OnButtonClick to the static MainButton.OnGroupButtonClick event and marks page one's tab as
 * selected. A click whose ID matches a panel's PageType opens that panel and moves every other
 * panel off screen. ReleaseListener removes the subscription.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 皇室对决购物商店
/// </summary>
public class HudRoyalDuelShop : HudBase
{
    [SerializeField]
    public List<MainButton> _tabBtns;//tab按钮ID顺序需要从前往后递增

    public List<RoyalDuelShopPagePanel> m_PagePanelList;

    /// <summary>
    /// Records whether OnButtonClick is attached to the static event, so repeated Init1 calls add
    /// it only once and ReleaseListener removes it only when it was added.
    /// </summary>
    private bool _addListener2 = false;

    private RoyalDuelShopPageType m_curPageType;

    public void SetData(RoyalDuelShopPageType pageType)
    {
        m_curPageType = pageType;

        for (int i = 0; i < _tabBtns.Count; i++)
        {
            // Tab index i stands for page value i + 1. For example, Page1 selects _tabBtns[0] if
            // its enum value is 1, and every other tab is initialised as unselected.
            if (i + 1 == (int)pageType)
            { _tabBtns[i].Init(true); }
            else
            { _tabBtns[i].Init(false); }
        }
    }

    public override void Init1()
    {
        base.Init1();

        if (!_addListener2)
        {
            // The event is static, so the handler stays attached after this window closes until
            // ReleaseListener runs. Subscribing twice would run OnButtonClick twice per click.
            MainButton.OnGroupButtonClick += OnButtonClick;
            _addListener2 = true;
        }

        // Only the tab highlight is set here; no page panel is opened.
        SetData(RoyalDuelShopPageType.Page1);
    }

    public override void Init()
    {
        base.Init();
    }

    #region 事件处理
    void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.RoyalDuelShop)
        {
            for (int i = 0,length = m_PagePanelList.Count; i < length; i++)
            {
                // The clicked button's ID is compared with each panel's PageType as an int. The
                // match is initialised and shown, and the others are closed.
                if ((int)m_PagePanelList[i].PageType == ID)
                {
                    m_PagePanelList[i].Init();
                }
                else
                {
                    m_PagePanelList[i].Close();
                }
            }
            // The current page is stored even if no panel matched the ID.
            m_curPageType = (RoyalDuelShopPageType)ID;
        }
    }

    #endregion

    #region 消息监听
    public override void AddListener()
    {
        base.AddListener();

    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        if (_addListener2)
        {
            MainButton.OnGroupButtonClick -= OnButtonClick;
            _addListener2 = false;
        }
    }

    #endregion
}
