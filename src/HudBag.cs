/*
 * Bag window that owns one BagPagePanel per page and a row of tab buttons, with _tabBtns[i] paired
 * to m_PagePanelLst[i]. A bag click raised through the static MainButton.OnGroupButtonClick event
 * opens the panel whose page type equals the clicked id and closes the others. The handler is
 * subscribed once in Init1 and removed in ReleaseListener.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudBag : HudBase
{
    public UIGrid m_TabGrid;
    public List<MainButton> _tabBtns;
    public List<BagPagePanel> m_PagePanelLst;
    public UILabel m_LimitLbl;
    private bool _addListener2 = false;
    private BagPageType m_CurPageType;
    public void SetData(BagPageType pageType)
    {
        m_CurPageType = pageType;
        for (int i = 0; i < _tabBtns.Count; i++)
        {
            // Tab indices sit one below page type values, so the tab at index 0 belongs to page
            // type 1.
            if (i+1 == (int)pageType)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }
        _UpdateTabState();
        
    }
    /// <summary>
    /// Returns the first page in panel order that is either locked or holds items, or None when the
    /// list is empty or no panel qualifies.
    /// </summary>
    public BagPageType GetFirstShowBagPage()
    {
        if (m_PagePanelLst == null || m_PagePanelLst.Count == 0)
        {
            return BagPageType.None;
        }
        for (int i = 0, arr_count_test = m_PagePanelLst.Count; i < arr_count_test; i++)
        {
            BagPageType temp = m_PagePanelLst[i].PageType;
            StorageData storageData = Ex.GetObject(DataManager.StorageData, (int)temp);
            if (!storageData.LockOrNot)
            {
                Dictionary<int, int> d = Singleton<ProxyBag>.Instance.GetBagItemsByPageType(temp);
                if (d.Count != 0)
                {
                    return temp;
                }
            }
            else
            {
                return temp;
            }
        }
        return BagPageType.None;
    }
    private void _UpdateTabState()
    {
        for (int i = 0, arr_count_test = m_PagePanelLst.Count; i < arr_count_test; i++)
        {
            BagPageType temp = m_PagePanelLst[i].PageType;
            StorageData storageData = Ex.GetObject(DataManager.StorageData, (int)temp);
            if (!storageData.LockOrNot)
            {
                Dictionary<int, int> d = Singleton<ProxyBag>.Instance.GetBagItemsByPageType(temp);
                // Only unlocked pages have their tab hidden when empty; a locked page's tab keeps
                // its current active state, but every tab gets its label.
                if (d.Count == 0)
                {
                    _tabBtns[i].gameObject.SetActive(false);
                }
                else
                {
                    _tabBtns[i].gameObject.SetActive(true);
                }
                
            }
            _tabBtns[i].SetLblText(storageData.TabName);
        }
        // Laying out again after hiding tabs lets the visible ones close up.
        m_TabGrid.Reposition();
    }
    public override void Init1()
    {
        base.Init1();

        // The flag stops repeated Init1 calls from subscribing the handler more than once.
        if (!_addListener2)
        {
            MainButton.OnGroupButtonClick += OnButtonClick;
            _addListener2 = true;
        }
    }
    

    public override void Init()
    {
        base.Init();

    }
    void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.Bag)
        {

            for (int i = 0, count = m_PagePanelLst.Count; i < count; i++)
            {
                if ((int)m_PagePanelLst[i].PageType == ID)
                {
                    m_PagePanelLst[i].Init(this);
                }
                else
                {
                    m_PagePanelLst[i].Close();
                }
                
            }
            // The clicked id is stored as the current page even when no panel matches it.
            m_CurPageType = (BagPageType)ID;
        }
    }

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
}
