/*
 * Reuses a fixed set of child rows for a longer data list. Init collects the children and records
 * the top position of the scroll view, UpdateListItem sets the data count and shows only the rows
 * that have data, and LateUpdate turns the scroll offset into a first data index. It then moves
 * every row to its new slot and renames it to its data index, so the change callback can read
 * which item to draw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 循环滚动列表：子节点是固定数量的行，按CellHeight从上往下排列；
/// 滚动时整体换到新的数据下标，每行改名为它的数据下标并回调OnItemChange刷新内容
/// </summary>
public class LoopScrollView : MonoBehaviour
{
    public delegate void OnItemChange(GameObject item);

    public UIScrollView m_scrollView;

    /// <summary>
    /// 行高
    /// </summary>
    public float CellHeight = 100f;

    private List<Transform> _items = new List<Transform>();

    /// <summary>
    /// 数据总数
    /// </summary>
    private int _count;

    /// <summary>
    /// 第一行对应的数据下标
    /// </summary>
    private int _firstIndex;

    /// <summary>
    /// 滚动视图在顶端时的位置
    /// </summary>
    private Vector3 _startPos;

    private OnItemChange _onItemChange;
    private OnItemChange _onItemShow;

    /// <summary>
    /// 收集子节点作为行，行名依次为0..n-1
    /// </summary>
    /// <param name="resetPosition">是否先把滚动视图复位到顶端</param>
    public void Init(bool resetPosition = true)
    {
        if (resetPosition)
        {
            m_scrollView.ResetPosition();
        }
        // LateUpdate measures its offset from this position, so Init has to run with the view at
        // its top, which resetPosition ensures.
        _startPos = m_scrollView.transform.localPosition;

        _items.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            _items.Add(transform.GetChild(i));
        }
        _firstIndex = 0;
        for (int i = 0; i < _items.Count; i++)
        {
            _placeItem(_items[i], i, i);
        }
    }

    /// <summary>
    /// 按行的顺序取每行上的组件
    /// </summary>
    public List<T> GetItemList<T>() where T : Component
    {
        List<T> list = new List<T>();
        for (int i = 0; i < _items.Count; i++)
        {
            T comp = _items[i].GetComponent<T>();
            if (comp != null)
            {
                list.Add(comp);
            }
        }
        return list;
    }

    /// <summary>
    /// 滚动换行时的回调；onItemShow在行从隐藏变为显示时回调
    /// </summary>
    public void SetDelegate(OnItemChange onItemChange, OnItemChange onItemShow = null)
    {
        _onItemChange = onItemChange;
        _onItemShow = onItemShow;
    }

    /// <summary>
    /// 设置数据总数，回到第一行；行的内容由调用者按行的顺序填写
    /// </summary>
    public void UpdateListItem(int count)
    {
        _count = count;
        _firstIndex = 0;
        for (int i = 0; i < _items.Count; i++)
        {
            _placeItem(_items[i], i, i);
            // For example, 3 items with 5 rows hides rows 3 and 4.
            _setItemActive(_items[i], i < _count);
        }
    }

    void LateUpdate()
    {
        // With no more data than rows nothing scrolls, so the rows never move and the change
        // callback never fires.
        if (m_scrollView == null || _items.Count == 0 || _count <= _items.Count)
        {
            return;
        }

        // 内容往上拖时滚动视图的y变大
        float offset = m_scrollView.transform.localPosition.y - _startPos.y;
        // With CellHeight 100 and the view moved up 250, first is 2; with 20 items and 8 rows it
        // is clamped to at most 12, so the last row stops on the last item.
        int first = Mathf.FloorToInt(offset / CellHeight);
        first = Mathf.Clamp(first, 0, _count - _items.Count);
        if (first == _firstIndex)
        {
            return;
        }

        _firstIndex = first;
        // Every row is moved and reported, not only the rows that left the view.
        for (int i = 0; i < _items.Count; i++)
        {
            int index = _firstIndex + i;
            _placeItem(_items[i], index, i);
            if (_onItemChange != null)
            {
                _onItemChange(_items[i].gameObject);
            }
        }
    }

    private void _placeItem(Transform item, int index, int siblingIndex)
    {
        item.name = index.ToString();
        // Rows sit at -index times CellHeight, so data item 12 is placed at y -1200.
        item.localPosition = new Vector3(0f, -index * CellHeight, 0f);
        // Keeps each row's sibling index equal to its slot in _items.
        item.SetSiblingIndex(siblingIndex);
    }

    private void _setItemActive(Transform item, bool active)
    {
        bool wasActive = item.gameObject.activeSelf;
        item.gameObject.SetActive(active);
        if (active && !wasActive && _onItemShow != null)
        {
            _onItemShow(item.gameObject);
        }
    }
}
