/*
 * Shows every row of the rank-award config in a looping scroll list inside the detail popup. Init
 * borrows the row prefab once and creates a pool of 11 rows. It scales each row's inner content by
 * m_scale and anchors the row's clipping panel to the scroll view. It then binds the visible rows
 * and registers OnItemChange, which re-binds rows the loop view recycles. The scroll position
 * saved on the first Init lets each UpdateUI return to the same place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaiHangDetailPanel : MonoBehaviour{
    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
   

    private IList<ZhanLiRankAwardData> m_data;
    private GameObject _awardItemPref;
    private List<GameObject> _inss;
    private bool _getOldPos;
    private Vector3 _scrollViewOldPos;
    /// <summary>
    /// Applied to each row's panel_root/scale_root child when that child exists; rows without it
    /// keep their size.
    /// </summary>
    public Vector3 m_scale = new Vector3(0.8f, 0.8f, 1);
    private List<PaiHangBangAwardItem> m_itemlists = new List<PaiHangBangAwardItem>() ;
    private string m_path = string.Empty;
    public void Init()
    {
        m_data = DataManager.ZhanLiRankAwardData;
        LoopScrollView.m_scrollView.scale = Vector3.zero;
        if (_awardItemPref == null)
        {
            _awardItemPref = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$HudPaiHangBang/PaiHangBangAwardItem");
            _awardItemPref.SetActive(false);
        }

        if (_inss == null)
        {
            GameObject ins = null;
            Transform tran = null;
            _inss = new List<GameObject>();
            for (int i = 0; i < 11; i++)
            {
                ins = GameObject.Instantiate(_awardItemPref);
                tran = ins.transform;
                tran.parent = LoopScrollView.transform;
                tran.localPosition = Vector3.zero;
                tran.localScale = Vector3.one;
                Transform trans = tran.Find("panel_root/scale_root");
                if (trans != null)
                {
                    trans.localScale = m_scale;
                }
                _inss.Add(ins);
                _SetAnchor(ins);
            }
        }
        if (!_getOldPos)
        {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init(false);
        // Rows managed by the loop view. Each row's drag view is pointed at the list's scroll
        // view, so dragging a row scrolls the list.
        m_itemlists = LoopScrollView.GetItemList<PaiHangBangAwardItem>();
        for (int i = 0, imax = m_itemlists.Count; i < imax; i++)
        {
            m_itemlists[i].m_DragScrollView.scrollView = LoopScrollView.m_scrollView;
        }
        UpdateUI();
        LoopScrollView.SetDelegate(OnItemChange);
    }

    /// <summary>
    /// The row's name is its config index; an index past the end of the config leaves the row
    /// unchanged.
    /// </summary>
    private void OnItemChange(GameObject scrollItem)
    {
        int itemIndex = int.Parse(scrollItem.name);
        for (int i = 0, imax = m_data.Count; i < imax; ++i)
        {
            if (i == itemIndex)
            {
                scrollItem.GetComponent<PaiHangBangAwardItem>().Init(m_data[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Returns early when the config is empty. Otherwise it sets the list length, binds the rows
    /// that exist in the pool and resets the scroll position.
    /// </summary>
    public void UpdateUI()
    {
        if (m_data.Count == 0)
            return;
        if (m_itemlists == null)
            return;
        LoopScrollView.UpdateListItem(m_data.Count);
        for (int i = 0, imax = m_data.Count; i < imax; i++)
        {
            if (i <= m_itemlists.Count - 1)
            {
                m_itemlists[i].Init(m_data[i]);
            }
        }

        ReadyReposition(true);
    }

    /// <summary>
    /// Restores the saved scroll position with zero clip offset. With resetPosition, it also lays
    /// out the scroll view and grid again.
    /// </summary>
    private void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }

    /// <summary>
    /// Anchors the row's panel_root UIPanel to the scroll view with zero offsets on every side, so
    /// the row's own clipping follows the scroll view.
    /// </summary>
    private void _SetAnchor(GameObject scrollItem)
    {
        UIPanel panel = scrollItem.transform.Find("panel_root").GetComponent<UIPanel>();
        panel.SetAnchor(LoopScrollView.m_scrollView.gameObject, 0, 0, 0, 0);
    }
}
