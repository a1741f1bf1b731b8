/*
 * Drives a row of tabs on top of StateManager. Each active TabItem that has a StateDisplay is
 * registered once as a state, and selecting a tab makes its state current, shows it, hides the
 * other states and updates the selected visuals. Init(names, callbacks) relabels the items, hides
 * the surplus ones and selects a default tab. The selected index can be saved to PlayerPrefs under
 * the base class's key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// tabs 切换器
public class TabsController : StateManager
{
    public List<TabItem> TabItems;

    /// <summary>
    /// Registered states, indexed in the order of items that were active at registration;
    /// OnTabClick uses the same index into TabItems.
    /// </summary>
    private List<StateDisplay> tabStateDisplay;
    private List<Transform> tabContentTrans;

    public override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public void Init(List<String> tabNameLst, List<Action<int>> onClickLst, int defCheckIndex = 0)
    {
        // Registration runs before surplus items are hidden, so on a first call every item still
        // active is registered, including ones hidden just below.
        Init();

        // 去掉多余的Item
        if (tabNameLst.Count < TabItems.Count)
        {
            for (int i = tabNameLst.Count; i < TabItems.Count; ++i)
            {
                TabItems[i].gameObject.SetActive(false);
            }
        }

        // 配置新的Tab
        for (int j = 0; j < tabNameLst.Count; ++j)
        {
            // Expects no more names than TabItems.
            TabItems[j].gameObject.SetActive(true);
            TabItems[j].GetComponent<TabBtn>().InitData(tabNameLst[j]);

            // A per-iteration copy, so each delegate passes its own tab index rather than the
            // final loop value.
            int index = j;
            if(onClickLst != null)
            {
                if( onClickLst.Count > index )
                {
                    if( onClickLst[index] != null )
                        TabItems[index].GetComponent<TabBtn>().SetAdditionClick(delegate() { onClickLst[index](index); });
                }
                    
            }
            
            
        }

        if( tabNameLst.Count > 0)
        {
            // Example: 3 names and 5 items hide items 3 and 4, then select tab defCheckIndex (0
            // unless given).
            OnTabClick(defCheckIndex);
        }
    }

    public override void Return()
    {
        base.Return();
        if (tabStateDisplay == null)
            return;

        int cnt = tabStateDisplay.Count;
        for (int i = 0; i < cnt; ++i)
        {
            if (tabStateDisplay[i] == null)
                continue;

            tabStateDisplay[i].ShowState(false);
        }
    }

    public void OnTabClick(int aid, bool isUpdataPrefs = false)
    {
        if (tabStateDisplay == null)
            return;
        // Out-of-range or unregistered indices are ignored.
        if (aid >= tabStateDisplay.Count || aid < 0)
            return;

        StateDisplay sdisp = tabStateDisplay[aid];
        if (sdisp == null)
            return;

        currentStateName = tabStateDisplay[aid].stateName;
        // The show/hide step goes through FinalAppend instead of running here; currentStateName is
        // already updated, so CurIndex reports the new tab at once.
        FinalAppend(() => ActiveChange(sdisp));

        TabsSave(aid, isUpdataPrefs);

        TabItems[aid].SetSelect(true);
        for(int i = 0; i < TabItems.Count; ++i)
        {
            if( i != aid)
            {
                TabItems[i].SetSelect(false);
            }
        }
    }

    /// <summary>
    /// Index of the tab whose state is shown (-1 before any tab is opened).
    /// </summary>
    public int CurIndex
    {
        get
        {
            if (tabStateDisplay == null)
                return -1;
            for (int i = 0; i < tabStateDisplay.Count; ++i)
            {
                if (tabStateDisplay[i] != null && tabStateDisplay[i].stateName == currentStateName)
                    return i;
            }
            return -1;
        }
    }

    // Tab 按钮点击
    public void OnClickTab(Tab tab)
    {
        OnTabClick(tab.Index);
    }

    public void SetRedPointVisible(int index, bool bol)
    {
        if (index >= tabStateDisplay.Count)
            return;

        TabBtn _btn = tabStateDisplay[index].GetComponent<TabBtn>();
        if (_btn)
            _btn.SetRedPointActiveSelf(bol);
    }

    public void SetRedPoint<T>(RedPointType type, List<T> ids) 
    {
        // Expects ids to hold at least one entry per registered state; entry i goes to tab i.
        for (int i = 0; i < tabStateDisplay.Count; i++)
        {
            TabBtn _btn = tabStateDisplay[i].GetComponent<TabBtn>();
            if (_btn)
                _btn.SetActiveRedPoint(type, ids[i]);
        }
    }

    public void TabsSave(int aid, bool isUpdataPrefs = false)
    {
        // A true isUpdataPrefs skips saving; otherwise the index is written only when the base
        // class enables prefs saving.
        if (isUpdataPrefs)
            return;
        if (isPrefsSave == false)
            return;
        PlayerPrefs.SetInt(prefsKey, aid);
    }


    public void ActiveChange(StateDisplay sdisp)
    {
        if (tabStateDisplay == null)
            return;

        // Three cases: an inactive GameObject is activated, an active one whose state is off is
        // switched with ChengeState, and one already showing returns early without touching the
        // others. All other states are hidden only in the first two cases.
        if (sdisp == null)
        {
            return;
        }
        else if (sdisp.gameObject.activeSelf == false)
        {
            sdisp.gameObject.SetActive(true);
        }
        else if (sdisp.active == false)
        {
            sdisp.ChengeState();
        }
        else
        {
            return;
        }

        int cnt = tabStateDisplay.Count;
        for (int i = 0; i < cnt; ++i)
        {
            if (tabStateDisplay[i] == null)
                continue;
            if (tabStateDisplay[i].Equals(sdisp) == false)
            {
                tabStateDisplay[i].ShowState(false);
            }
        }
    }

    public void OpenPrefs()
    {
        if (TabItems == null || tabStateDisplay == null)
            return;

        if (tabStateDisplay.Count <= 0)
            return;

        // Shows the first tab and resets the saved index to 0 without changing the TabItem
        // selection visuals.
        ActiveChange(tabStateDisplay[0]);
        PlayerPrefs.SetInt(prefsKey, 0);
    }

    public void Init()
    {
        TabInitData();
    }

    public bool TabInitData()
    {
        // Built once; later calls return true without registering again.
        if (tabStateDisplay != null && tabContentTrans != null)
            return true;

        tabStateDisplay = new List<StateDisplay>();
        tabContentTrans = new List<Transform>();
        int cnt = TabItems.Count;
        for (int i = 0; i < cnt; ++i)
        {
            if (TabItems[i].gameObject.activeSelf == false)
                continue;

            StateDisplay sdisp = TabItems[i].GetComponent<StateDisplay>();
            if (sdisp != null)
            {
                tabStateDisplay.Add(sdisp);
                AddState(sdisp);
            }

            TabBtn tabBt = TabItems[i].GetComponent<TabBtn>();
            if (tabBt != null)
            {
                tabContentTrans.Add(tabBt.contentRoot);
            }

            int aid = i;
            if (tabBt != null)
            {
                // Each button's extra click selects its tab by that item's TabItems index.
                tabBt.SetAdditionClick(delegate() { OnTabClick(aid); });
            }
        }
        return true;
    }
}
