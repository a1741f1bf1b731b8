/*
 * Store screen that marks one tab button as selected for a given page type. When a RoyalDuelShop
 * group button is clicked, it opens the page panel whose page type equals the clicked ID and
 * closes all the others. The click handler is attached to a static event in AddListener and
 * detached in ReleaseListener, so the two calls must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudStoreBase : HudBase
{
    //按钮列表
    [SerializeField]
    public List<MainButton> TabBtns;

    public List<ShopPagePanelBase> m_PagePanelList;

    //设置当前按钮选中状况
    public void SetData(ShopPageType pageType)
    {
        for (int j = 0; j < TabBtns.Count; j++)
        {
            // Tab indices start at 0 while page type values start at 1, so page type 3 selects
            // TabBtns[2] and every other button gets Init(false).
            if (j + 1 == (int)pageType)
            {
                TabBtns[j].Init(true);
            }
            else
            {
                TabBtns[j].Init(false);
            }
        }
    }

    public override void Init1()
    {
        base.Init1();
    }

    public override void Init()
    {
        base.Init();
    }

    void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.RoyalDuelShop)
        {
            for (int i = 0, count = m_PagePanelList.Count; i < count; i++)
            {
                if ((int)m_PagePanelList[i].PageType == ID)
                {
                    m_PagePanelList[i].Init();
                }
                else
                {
                    m_PagePanelList[i].Close();
                }
            }
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        // The event is static, so this subscription outlives the HUD unless ReleaseListener
        // removes it.
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

}
