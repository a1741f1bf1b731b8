/*
 * Packs a row of child buttons. Init records each child's prefab position as a slot, and UpdatePos
 * moves the active children, in child order, into the first slots so that hidden buttons leave no
 * gap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 摇钱树界面侧边的一排按钮：有按钮隐藏时，后面的按钮依次前移补上空位
/// </summary>
public class ShakeMovePanel : MonoBehaviour
{
    private List<Transform> _items = new List<Transform>();
    private List<Vector3> _slots = new List<Vector3>();

    /// <summary>
    /// 记下各按钮在预设中的位置作为排列的槽位
    /// </summary>
    public void Init()
    {
        // A second Init is ignored, so the slots keep the prefab positions rather than positions
        // already moved by UpdatePos.
        if (_items.Count > 0)
        {
            return;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            _items.Add(child);
            _slots.Add(child.localPosition);
        }
    }

    /// <summary>
    /// 显示中的按钮按顺序放进前面的槽位
    /// </summary>
    public void UpdatePos()
    {
        int slot = 0;
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i] == null || !_items[i].gameObject.activeSelf)
            {
                continue;
            }
            // For example, with children A, B, C and B hidden, A stays in slot 0 and C moves into
            // slot 1.
            _items[i].localPosition = _slots[slot];
            slot++;
        }
    }
}
