/*
 * Drives the PVP rank list on a LoopScrollView that recycles a fixed pool of row objects. Init
 * builds the pool and wiring once, then UpdateUI reads ProxyUser.Instance.RecRank and fills the
 * rows. As the view scrolls, OnItemChange rebinds a recycled row to the ranklist entry whose index
 * is its GameObject name. The scroll view's first local position is saved once and restored on
 * every refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPRank : MonoBehaviour
{
    private Vector3 _scrollViewOldPos;
    private bool _getOldPos;
    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
    private RecRank m_data;
    private GameObject _rankItemPref;
    private List<GameObject> _inss;
    private List<PvpRankItem> _loopItems;

    public void Init(HudPvpRank manager)
    {
        if (this._rankItemPref == null)
        {
            this._rankItemPref = Singleton<PoolManager>.Instance.BorrowResource("Hud/$DuanWeiAward/HudPvpRank/RankItem", 0, CacheResType.None, true);
            this._rankItemPref.gameObject.SetActive(false);
        }
        if (this._inss == null)
        {
            this._inss = new List<GameObject>();
            // Twenty row copies are created once under the LoopScrollView; later Init calls reuse
            // them.
            for (int i = 0; i < 20; i++)
            {
                GameObject item = UnityEngine.Object.Instantiate<GameObject>(this._rankItemPref.gameObject);
                item.transform.parent = this.LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                this._inss.Add(item);
            }
        }
        if (!this._getOldPos)
        {
            // Captured only on the first Init, so later refreshes return to the original spot
            // rather than wherever the list was scrolled.
            this._scrollViewOldPos = this.LoopScrollView.m_scrollView.transform.localPosition;
            this._getOldPos = true;
        }
        this.LoopScrollView.Init(false);
        this._loopItems = this.LoopScrollView.GetItemList<PvpRankItem>();
        foreach (PvpRankItem loopItem in this._loopItems)
        {
            loopItem.GetComponent<UIDragScrollView>().scrollView = this.LoopScrollView.m_scrollView;
        }
        this.LoopScrollView.SetDelegate(new LoopScrollView.OnItemChange(this.OnItemChange), null);
        this.UpdateUI();
    }

    public void UpdateUI()
    {
        this.m_data = ProxyUser.Instance.RecRank;
        if (this.m_data == null)
        {
            return;
        }
        this.RefreshRankItem();
    }

    private void RefreshRankItem()
    {
        if (this.m_data.ranklist.Count == 0)
        {
            return;
        }
        // Tells the view how many entries exist, then binds only as many rows as it handed back;
        // the rest are bound as they scroll in through OnItemChange.
        this.LoopScrollView.UpdateListItem(this.m_data.ranklist.Count);
        for (int i = 0; i < this.m_data.ranklist.Count; i++)
        {
            if (i <= this._loopItems.Count - 1)
            {
                this._loopItems[i].Init(this, this.m_data.ranklist[i]);
            }
        }
        this.ReadyReposition(true);
    }

    private void ReadyReposition(bool resetPosition)
    {
        this.m_grid.enabled = true;
        this.LoopScrollView.m_scrollView.transform.localPosition = this._scrollViewOldPos;
        // Clip offset is zeroed along with the position so the panel's clipping window matches the
        // restored position.
        this.LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            this.LoopScrollView.m_scrollView.ResetPosition();
            this.m_grid.repositionNow = true;
        }
    }

    public void ReturnResource()
    {
    }

    private void OnItemChange(GameObject scrollItem)
    {
        // The row's name must parse as an integer index, or int.Parse throws; an index past the
        // list's end leaves the row unchanged.
        int index = int.Parse(scrollItem.name);
        int current = 0;
        foreach (RankInfo rankInfo in this.m_data.ranklist)
        {
            if (current == index)
            {
                scrollItem.GetComponent<PvpRankItem>().Init(this, rankInfo);
            }
            current++;
        }
    }
}
