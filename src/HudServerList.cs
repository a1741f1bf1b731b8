/*
 * Fills a scrollable grid with one pooled PanelServerState row per server in the received list.
 * Init creates the row list and fills it. While the listeners are registered, each
 * server-list-update message rebuilds the rows. CloseHud returns every row to the pool before
 * closing the HUD.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class HudServerList : HudBase
{
    public UIGrid grid;

    public UIScrollView scrollview;

    public List<PanelServerState> SeverLists;

    public override void Init()
    {
        base.Init();
        // The list must exist before UpdateUI runs, because UpdateUI reads its Count to return the
        // old rows.
        SeverLists = new List<PanelServerState>();
        UpdateUI();
    }

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
    }

    /// <summary>
    /// Every call returns the old panels to the pool first and then adds a panel for each server,
    /// so a list update while this screen is open replaces the rows.
    /// </summary>
    private void UpdateUI()
    {
        if (ProxyPath.Instance.RecGetSeverList == null)
            return;

        for (int i = 0; i < SeverLists.Count; i++)
        {
            SeverLists[i].ReturnSelftoPool();
        }
        SeverLists.Clear();

        for (int i = 0; i < ProxyPath.Instance.RecGetSeverList.serverlist.Count; i++)
        {
            // The pool key is built from the resource type and this HUD's type, so rows are
            // borrowed and returned under the same path.
            var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$" + HudType + "/PanelServerState");
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            var panel = go.GetComponent<PanelServerState>();
            panel.Init(ProxyPath.Instance.RecGetSeverList.serverlist[i], this);
            SeverLists.Add(panel);

            var dragScrollView = go.GetComponent<UIDragScrollView>();
            // Links the row to the list's scroll view, so dragging on a row scrolls the whole
            // list.
            dragScrollView.scrollView = scrollview;
        }
        // Lays out the newly parented rows in the grid.
        grid.Reposition();
    }

    public void CloseHud()
    {
        // Rows go back to the pool here as well, so the next opening borrows them again instead of
        // leaving them under the closed grid.
        for (int i = 0; i < SeverLists.Count; i++)
        {
            SeverLists[i].ReturnSelftoPool();
        }
        SeverLists.Clear();
        HudManager.Instance.CloseHud(HudType);
    }
}
