/*
 * Displays the integral-match leaderboard in a recycling scroll view. Init borrows one row
 * template from the pool and clones it eleven times into the scroll view. It records the scroll
 * view's starting position once, then binds the loop rows and the OnItemChange callback before
 * drawing. UpdateUI reads the rank list from the user proxy and fills the visible rows directly.
 * It then hides the scroll view while the grid repositions and shows it again through a 0.2 second
 * timer. Rows that scroll into view are refilled by OnItemChange, which uses the row's name as a
 * list index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PG;
using Broadcast;

public class IntegralRank : MonoBehaviour
{
    private Vector3 _scrollViewOldPos;
    /// <summary>
    /// Guards the one-time capture, so a later Init keeps the first recorded position rather than a
    /// scrolled one.
    /// </summary>
    private bool _getOldPos;

    public LoopScrollView LoopScrollView;
    public UISlider Slider;
    public UIGrid m_grid;

    RecGetIntegralData m_data;

    private GameObject _rankItemPref;
    private List<GameObject> _inss;
    private List<IntegralRankItem> _loopItems;

    public void Init(HudIntegralMatch manager)
    {
        if (_rankItemPref == null)
        {
            // The borrowed object serves only as a cloning template. It is kept inactive under
            // this component, and ReturnResource gives it back to the pool.
            _rankItemPref = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/$HudIntegralMatch/IntegralRankItem", 0, CacheResType.None, true);
            _rankItemPref.transform.parent = transform;
            _rankItemPref.gameObject.SetActive(false);
        }

        if (_inss == null)
        {
            _inss = new List<GameObject>();
            // The eleven clones are created once per component lifetime; later Init calls reuse
            // them.
            for (int i = 0; i < 11; i++)
            {
                UnityEngine.GameObject ins = GameObject.Instantiate(_rankItemPref.gameObject);
                ins.transform.parent = LoopScrollView.transform;
                ins.transform.localPosition = Vector3.zero;
                ins.transform.localScale = Vector3.one;
                _inss.Add(ins);
            }
        }

        if (!_getOldPos)
        {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }

        LoopScrollView.Init(false);
        _loopItems = LoopScrollView.GetItemList<IntegralRankItem>();
        foreach (IntegralRankItem loopItem in _loopItems)
        {
            loopItem.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
            // Each row is sized to the cell height and wired to the loop's scroll view, so
            // dragging a row scrolls the list.
            loopItem.GetComponent<UIWidget>().height = (int)LoopScrollView.CellHeight;
        }
        LoopScrollView.SetDelegate(this.OnItemChange);

        Slider.value = 0.02f;
        UpdateUI();
    }

    public void UpdateUI()
    {
        m_data = ProxyUser.Instance.RecGetIntegralData;

        if (m_data == null)
        {
            return;
        }
        RefreshRankItem();
    }

    private void RefreshRankItem()
    {
        if (m_data.ranklist.Count == 0)
        {
            return;
        }

        // The loop view is told the total row count first. Only the first _loopItems.Count entries
        // are filled here; the rest arrive through OnItemChange as rows recycle.
        LoopScrollView.UpdateListItem(m_data.ranklist.Count);

        for (int i = 0; i < m_data.ranklist.Count; i++)
        {
            if (i <= _loopItems.Count - 1)
            {
                _loopItems[i].Init(this, m_data.ranklist[i]);
            }
        }

        // The list stays hidden until Reposition runs 0.2 seconds later, so the grid is laid out
        // before rows show.
        LoopScrollView.gameObject.SetActive(false);
        ReadyReposition(true);
    }

    // --------处理一下grid和scrollview相互依赖关系
    private void ReadyReposition(bool resetPosition)
    {
        // Restores the recorded scroll position and clears the panel clip offset so the list
        // starts from its origin.
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
        GameRunningData.Instance.Timer(0.2f, Reposition);
    }

    private void Reposition()
    {
        LoopScrollView.gameObject.SetActive(true);
        m_grid.repositionNow = true;
    }

    public void ReturnResource()
    {
        if (_rankItemPref != null)
        {
            PoolManager.Instance.ReturnResource(ResourceType.Hud + "/$HudIntegralMatch/IntegralRankItem", _rankItemPref, true);
        }
    }

    void OnItemChange(GameObject scrollItem)
    {
        if (m_data == null)
        {
            return;
        }
        // Row names must parse as integers, or Int32.Parse throws. For example, a row named 14
        // receives ranklist[14], and an index past the end of the list leaves the row unchanged.
        int scrollIndex = Int32.Parse(scrollItem.name);
        int index = 0;
        foreach (var itemdata in m_data.ranklist)
        {
            if (index == scrollIndex)
            {
                scrollItem.GetComponent<IntegralRankItem>().Init(this, itemdata);
            }
            index++;
        }
    }
}
