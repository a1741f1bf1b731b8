/*
 * Builds a row or column of tabs from TabPref and calls the matching callback when one is
 * selected. Init rebuilds the tabs and selects the first. CreateTabs moves the current tabs into a
 * pool and reuses pooled ones before cloning the prefab. OnClickTab records the index, invokes
 * that index's callback, then refreshes every tab's visibility.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TabsController : MonoBehaviour
{
    public Tab TabPref;
    public bool Vertical;
    private List<string> _tabNames;
    private List<Action<int>> _clickNames;
    private int _jianGe;
    private int _curIndex;
    public int CurIndex
    {
        get { return _curIndex; }
    }

    //选项卡
    private List<Tab> _tabs = new List<Tab>();
    private List<Tab> _tabsPool = new List<Tab>();

    public void Init(List<string> tabNames, List<Action<int>> clickNames, int jianGe)
    {
        // Hides the template so only the clones show.
        TabPref.gameObject.SetActive(false);
        _tabNames = tabNames;
        _clickNames = clickNames;
        _jianGe = jianGe;
        _curIndex = 0;
        CreateTabs();

        // Selecting tab 0 fires its callback right away, so callers see the first page without a
        // click.
        if (_tabs.Count > 0)
            OnClickTab(_tabs[0]);
    }
    void CreateTabs()
    {
         //回收tabs
        for (int i = 0; i < _tabs.Count; i++)
        {
            // Pooled tabs are deactivated; any the new names leave unused stay hidden in the pool.
            if (!_tabsPool.Contains(_tabs[i]))
            {
                _tabsPool.Add(_tabs[i]);
                _tabs[i].gameObject.SetActive(false);
            }
        }
        _tabs.Clear();
        for (int i = 0; i < _tabNames.Count; i++)
        {
            Tab tab = null;
            if (_tabsPool.Count > 0)
            {
                tab = _tabsPool[0];
                _tabsPool.RemoveAt(0);
            }
            if (tab == null)
                tab = (GameObject.Instantiate(TabPref.gameObject) as GameObject).GetComponent<Tab>();
            tab.transform.parent = transform;
            
            tab.transform.localScale = Vector3.one;
            tab.Init(this, i);
            tab.ChangeTabTitle(_tabNames[i]);
            if (tab.BacSprite != null)
            {
                // Tabs step by spacing plus sprite width. With spacing 10 and width 120, tab 2
                // sits at 260.
                if (Vertical)
                    tab.transform.localPosition = new Vector3(0, i * (_jianGe + tab.BacSprite.width), 0);
                else
                    tab.transform.localPosition = new Vector3(i * (_jianGe + tab.BacSprite.width), 0, 0);
            }
            else
            {
                // Without a background sprite, tabs step by the spacing alone.
                if (Vertical)
                    tab.transform.localPosition = new Vector3(0, i * _jianGe, 0);
                else
                    tab.transform.localPosition = new Vector3(i * _jianGe, 0, 0);
            } 
            tab.gameObject.SetActive(true);
            _tabs.Add(tab);
        }
    }
    //回调方法
    public void OnClickTab(Tab tab)
    {
        _curIndex = tab.Index;
        // Callbacks are indexed by tab, so clickNames needs an entry for every tab name.
        _clickNames[tab.Index].Invoke(tab.Index);
        UpdateUI();
    }
    public void UpdateUI()
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            _tabs[i].UpdateUI();
        }
    }

    public void SetRedPoint(RedPointType redPointType, List<int> ids)
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            // ids is read by tab index and needs one entry per tab.
            RedPointManager.Instance.SetRedPoint(_tabs[i].m_RedPoint, redPointType, ids[i]);
        }
    }
}
