/*
 * Manages the server selection list. On its first call, Init builds seven hidden entries and saves
 * the scroll view's starting position; on every call it sets up LoopScrollView and fills the list.
 * While listeners are registered, a server list broadcast fills it again. Filling runs only once
 * until Init1 clears the _success flag; it sizes the loop view, writes server data into the
 * recycled entries and resets scrolling. Entries call OnSelectItem and UnSelectItem so that
 * SelectServerInfo and the single highlight object stay on the entry showing the selected server.
 */
using UnityEngine;
using Broadcast;
using System.Collections.Generic;
using System;
using PG;

public class ServerPanel : MonoBehaviour 
{

    public GameObject SelectObj;

    HudCreateName _manager;


    List<ServerItem> _items;

    /// <summary>
    /// Scroll view position, captured on the first Init and restored by ReadyReposition.
    /// </summary>
    Vector3 _scrollViewOldPos;

    public LoopScrollView LoopScrollView;
    public UIWrapContent WrapContent;
    public UIScrollView ScrollView;
    public Transform ItemsRoot;
    public UIGrid Grid;
    RegServerInfo _selectServerInfo;
    public RegServerInfo SelectServerInfo { get { return _selectServerInfo; } }
    List<ServerItem> _loopItems;
    bool _getOldPos = false;
    /// <summary>
    /// Set after a fill; further fills are skipped until Init1 clears it.
    /// </summary>
    bool _success = false;
    public void Init1()
    {

        _success = false;
    }
    public void Init(HudCreateName manager)
    {
        _manager = manager;

        SelectObj.SetActive(false);

        if (_items == null)
        {
            _items = new List<ServerItem>();

            for (int i = 0; i < 7; ++i)
            {
                var go = GameObject.Instantiate(
                    GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/ServerItem") as GameObject);
                go.transform.parent = ItemsRoot;
                go.transform.localScale = Vector3.one;
                // Seven entries in one row, 115 units apart.
                go.transform.localPosition = new Vector3(i * 115, 0, 0);
                go.SetActive(false);

                var item = go.GetComponent<ServerItem>();
                item.Init(ScrollView, this);

                _items.Add(item);
            }
        }
        if (!_getOldPos)
        {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init(false);
        _loopItems = LoopScrollView.GetItemList<ServerItem>();
        OnGetServerListSuccess();
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_LIST_SUCCESS.ToString(), OnGetServerListSuccess);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_LIST_SUCCESS.ToString(), OnGetServerListSuccess);
    }

    public void OnSelectItem(ServerItem item)
    {
        // The one highlight object moves under the chosen entry, so only one entry appears
        // selected at a time.
        SelectObj.transform.parent = item.transform;
        SelectObj.transform.localPosition = Vector3.zero;
        SelectObj.transform.localScale = Vector3.one;
        SelectObj.gameObject.SetActive(true);

        _selectServerInfo = item.Info;
    }

    /// <summary>
    /// The highlight is hidden when it sits on this item, which no longer shows the selected server;
    /// a highlight on another item is left alone.
    /// </summary>
    public void UnSelectItem(ServerItem item)
    {
        var itemTf = item.transform;
        if (SelectObj.transform.parent != itemTf)
            return;
        SelectObj.transform.parent = itemTf;
        // Unity treats a destroyed Transform as false.
        if (itemTf)
        {
            SelectObj.gameObject.SetActive(false);
        }
    }

    private void OnGetServerListSuccess()
    {
        // Nothing happens before a server list arrives or after a fill has already run.
        if (ProxyUser.Instance.RecServerList == null || ProxyUser.Instance.RecServerList.serverlist == null || _success)
        {
            return;
        }
        RefreshItem();
        LoopScrollView.SetDelegate(OnItemChange, null);
        _items[0].Invoke_Click();
        _success = true;
    }
    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        var serverPanel = go.GetComponent<ServerItem>();
        PGDebug.LogError(realIndex);
        // Only indices within the server list receive data; other entries keep what they showed.
        if (ProxyUser.Instance.RecServerList.serverlist.Count - 1 >= realIndex)
            serverPanel.SetData(ProxyUser.Instance.RecServerList.serverlist[realIndex]);
    }
    private void RefreshItem()
    {
        if (ProxyUser.Instance.RecServerList.serverlist.Count == 0)
            return;

        LoopScrollView.UpdateListItem(ProxyUser.Instance.RecServerList.serverlist.Count);

        for (int i = 0; i < ProxyUser.Instance.RecServerList.serverlist.Count; ++i)
        {
            // Fills at most as many entries as the loop view holds: with 20 servers and 7 entries,
            // entries 0 to 6 get servers 0 to 6.
            if (i <= _loopItems.Count - 1 && ProxyUser.Instance.RecServerList.serverlist.Count - 1 >= i)
            {
                _loopItems[i].SetData(ProxyUser.Instance.RecServerList.serverlist[i]);
                _loopItems[i].gameObject.SetActive(true);
            }
        }
        ReadyReposition(true);
    }
    ServerItem _s;
    void OnItemChange(GameObject scrollItem)
    {

        // The scrolled entry's object name carries its list index, so an entry named 12 shows
        // server 12; a non-numeric name makes int.Parse throw.
        int itemIndex = int.Parse(scrollItem.name);
        int i = 0;
        foreach (RegServerInfo p in ProxyUser.Instance.RecServerList.serverlist)
        {
            if (i == itemIndex && ProxyUser.Instance.RecServerList.serverlist.Count - 1 >= itemIndex)
            {
                _s = scrollItem.GetComponent<ServerItem>();
                _s.SetData(p);
                if (!_s.gameObject.activeSelf)
                    _s.gameObject.SetActive(true);
            }
            i++;
        }
    }
    void ReadyReposition(bool resetPosition)
    {
        Grid.enabled = true;

        // Returns the list to its starting place and zeroes the clip offset; with resetPosition,
        // the scroll view also resets and the grid repositions on its next update.
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        }
    }

}
