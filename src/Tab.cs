/*
 * One tab in a TabsController. Init stores its manager and index, and UpdateUI shows ShowObj only
 * while the manager's current index equals this tab's. Invoke_Open passes clicks back to the
 * manager, which refreshes every tab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tab : MonoBehaviour
{
    private TabsController _manager;
    private int _index;
    public int Index
    {
        get { return _index; }
    }
    public GameObject ShowObj;
    public List<UILabel> NameLbls;
    //红点
    public RedPoint m_RedPoint;
    public UI2DSprite BacSprite;
    public GameObject Decorate;

    public void Init(TabsController manager, int index)
    {
        _manager = manager;
        _index = index;
        // _manager must be set first, because UpdateUI reads its CurIndex.
        UpdateUI();
        if (Decorate != null)
        {
            // The first tab hides Decorate; every later tab shows it.
            if (_index == 0)
                Decorate.SetActive(false);
            else
                Decorate.SetActive(true);
        }
    }
    public void Invoke_Open()
    {
        _manager.OnClickTab(this);
    }
    public void SetShow(bool active)
    {
        ShowObj.SetActive(active);
    }
    public void ChangeTabTitle(string title)
    {
        for (int i = 0; i < NameLbls.Count; i++ )
        {
            // Null labels in the list are skipped.
            if (NameLbls[i] != null)
                NameLbls[i].text = title;
        }
    }
    public void UpdateUI()
    {
        if (_manager.CurIndex == _index)
            ShowObj.SetActive(true);
        else
            ShowObj.SetActive(false);
    }
}
