/*
 * Shows the rank-award table in a looping scroll view. On the first Init it borrows a row prefab,
 * clones 20 rows under LoopScrollView and records the scroll view's starting position; each Init
 * then reinitialises the loop view, points each row's drag at the scroll view, fills the rows and
 * registers OnItemChange. Rows are bound by index into DataManager.RankAwardData, both when filled
 * here and when the loop view reports a changed row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class IntegralPaiMingPanel : MonoBehaviour
{
    public GameObject SelectIcon;


    private Vector3 _scrollViewOldPos;
    private bool _getOldPos = false;

    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;

    private IList<RankAwardData> _rankAwardDatas;
    private GameObject _itemPref;
    private List<GameObject> _inss;
    private List<IntegralPaiMingItem> _loopItems;

    //只加载一次
    public void Init(HudIntegralAward manager)
    {
        if (_itemPref == null)
        {
            // The borrowed prefab is kept hidden as a template for cloning and is not returned to
            // the pool here.
            _itemPref = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$HudIntegralAward/IntegralPanMingItem");
            _itemPref.gameObject.SetActive(false);
        }

        if (_inss == null)
        {
            _inss = new List<GameObject>();
            // Because _inss is set here, these 20 clones are created only once per panel.
            for (int i = 0; i < 20; i++)
            {
                GameObject go = GameObject.Instantiate(_itemPref.gameObject);
                go.transform.parent = this.LoopScrollView.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                _inss.Add(go);
            }
        }

        if (!_getOldPos)
        {
            // Captured only on the first Init, so ReadyReposition always restores the original
            // position rather than a scrolled one.
            _scrollViewOldPos = this.LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }

        this.LoopScrollView.Init(false);
        _loopItems = this.LoopScrollView.GetItemList<IntegralPaiMingItem>();
        foreach (var item in _loopItems)
        {
            item.GetComponent<UIDragScrollView>().scrollView = this.LoopScrollView.m_scrollView;
        }

        UpdateUI();

        this.LoopScrollView.SetDelegate(OnItemChange, null);
    }

    public void UpdateUI()
    {
        _rankAwardDatas = DataManager.RankAwardData;
        // With no data the rows keep whatever they showed before.
        if (_rankAwardDatas == null) { return; };
        RefreshRankItem();
    }

    private void RefreshRankItem()
    {
        if (_rankAwardDatas.Count == 0) { return; };

        // The loop view is given the full record count, but only the first _loopItems.Count
        // records are bound here; e.g. with 30 records and 12 rows, records 0 to 11 are bound now
        // and the rest via OnItemChange.
        this.LoopScrollView.UpdateListItem(_rankAwardDatas.Count);
        for (int i = 0; i < _rankAwardDatas.Count; i++)
        {
            //显示全部就不需要Reset位置
            if (i <= _loopItems.Count - 1)
            {
                _loopItems[i].Init(this, _rankAwardDatas[i]);
            }
        }
        ReadyReposition(true);
    }

    private void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        // Position and clip offset are restored before ResetPosition so the view returns to its
        // first captured place.
        this.LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        this.LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            this.LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }

    public void ReturnResource()
    {

    }

    /// <summary>
    /// 滚动项改变调用
    /// </summary>
    /// <param name="scrollItem"></param>
    void OnItemChange(GameObject scrollItem)
    {
        // The row's GameObject name must be its integer index, or int.Parse throws; the loop walks
        // the records to the matching one, and an index past the end leaves the row unchanged.
        int index = int.Parse(scrollItem.name);
        int i = 0;
        foreach (var item in _rankAwardDatas)
        {
            if (i == index)
            {
                scrollItem.GetComponent<IntegralPaiMingItem>().Init(this, item);
            }
            i++;
        }
    }
}
