/*
 * Shows a reward list in a grid. Rewards are merged by id into _awards, and UpdateUI then maps
 * them onto a reusable pool of NewItem cells, creating cells only when the pool is too short and
 * hiding any surplus. OpenMultiplyAwardsPanel starts a fresh list with a title and a close
 * callback, AddItem and AddItems add to it, and Invoke_Close empties it and fires the callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获得奖励界面：列出获得的物品；AddItem/AddItems往当前列表里累加，OpenMultiplyAwardsPanel重新显示一组奖励
/// </summary>
public class HudAwardsPanel : HudBase
{
    public UIGrid ItemGrid;

    /// <summary>
    /// 按titleIndex显示的标题
    /// </summary>
    public List<GameObject> Titles = new List<GameObject>();

    private List<NewItemStruct> _awards = new List<NewItemStruct>();
    /// <summary>
    /// Cell pool in which cell i shows award i; it only grows and is never destroyed here.
    /// </summary>
    private List<NewItem> _items = new List<NewItem>();
    private System.Action _closeAction;

    /// <summary>
    /// 显示一组奖励（替换当前显示的奖励）
    /// </summary>
    /// <param name="items">奖励</param>
    /// <param name="titleIndex">标题</param>
    /// <param name="closeAction">关闭界面时的回调</param>
    /// <param name="hasFlyEffect">物品是否飞入</param>
    public void OpenMultiplyAwardsPanel(List<NewItemStruct> items, int titleIndex = 0, System.Action closeAction = null, bool hasFlyEffect = true)
    {
        _closeAction = closeAction;
        _awards.Clear();
        // Only the title at titleIndex stays on, and an out-of-range index hides all of them.
        for (int i = 0; i < Titles.Count; i++)
        {
            if (Titles[i] != null)
            {
                Titles[i].SetActive(i == titleIndex);
            }
        }
        AddItems(items);
    }

    public void AddItems(List<NewItemStruct> items)
    {
        if (items == null)
        {
            return;
        }
        for (int i = 0; i < items.Count; i++)
        {
            _add((int)items[i].id, (int)items[i].num);
        }
        UpdateUI();
    }

    /// <summary>
    /// 加一个物品，同ID的数量累加
    /// </summary>
    public void AddItem(int itemId, int itemNum)
    {
        _add(itemId, itemNum);
        UpdateUI();
    }

    private void _add(int itemId, int itemNum)
    {
        for (int i = 0; i < _awards.Count; i++)
        {
            if ((int)_awards[i].id == itemId)
            {
                // Duplicates merge: adding 3 of an id that is already listed with 2 leaves one
                // entry of 5, in the position of the first entry.
                _awards[i].num = (int)_awards[i].num + itemNum;
                return;
            }
        }
        _awards.Add(new NewItemStruct(itemId, itemNum));
    }

    public void UpdateUI()
    {
        for (int i = 0; i < _awards.Count; i++)
        {
            if (i >= _items.Count)
            {
                // A new cell is made from the shared prefab only when the pool is shorter than the
                // award list, and later calls reuse it.
                NewItem item = GameObject.Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
                item.transform.parent = ItemGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                _items.Add(item);
            }
            _items[i].gameObject.SetActive(true);
            _items[i].Init((int)_awards[i].id, (int)_awards[i].num);
        }
        for (int i = _awards.Count; i < _items.Count; i++)
        {
            _items[i].gameObject.SetActive(false);
        }
        // Asks the grid to lay out its cells again, since cells may just have been shown or
        // hidden.
        ItemGrid.repositionNow = true;
    }

    public override void Invoke_Close()
    {
        _awards.Clear();
        // The callback is taken and cleared before base.Invoke_Close, so it runs once even if it
        // reopens this panel and sets a new one.
        System.Action closeAction = _closeAction;
        _closeAction = null;
        base.Invoke_Close();
        if (closeAction != null)
        {
            closeAction();
        }
    }
}
