/*
 * Marks a tab page as shown or hidden and toggles the content node of the TabBtn on the same
 * object; the state name falls back to the object's name.
 */
using System;
using UnityEngine;

/// <summary>
/// 一个标签页的显示状态，显示时打开同物体上TabBtn的内容节点
/// </summary>
public class StateDisplay : MonoBehaviour
{
    /// <summary>
    /// 状态名，预设未填时用物体名
    /// </summary>
    public string stateName;

    [NonSerialized]
    public bool active;

    void Awake()
    {
        if (string.IsNullOrEmpty(stateName))
        {
            stateName = name;
        }
    }

    public void ShowState(bool show)
    {
        active = show;
        // Without a TabBtn or a content node, only the active flag changes.
        TabBtn tabBtn = GetComponent<TabBtn>();
        if (tabBtn != null && tabBtn.contentRoot != null)
        {
            tabBtn.contentRoot.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// 切换显示状态
    /// </summary>
    public void ChengeState()
    {
        ShowState(!active);
    }
}
