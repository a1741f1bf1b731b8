/*
 * Base MonoBehaviour for ILoopScrollViewPanel: it hands back the inspector-assigned LoopScrollView
 * and UIGrid and leaves Init, OnItemChange, UpdateUI and ReadyReposition as empty virtual hooks.
 */
using UnityEngine;

public class LoopScrollViewPanelBase : MonoBehaviour, ILoopScrollViewPanel
{
    public LoopScrollView m_LoopScrollView;
    public UIGrid m_Grid;

    public LoopScrollView GetLoopScrollView()
    {
        return this.m_LoopScrollView;
    }

    public UIGrid GetGrid()
    {
        return this.m_Grid;
    }

    public virtual void Init()
    {
    }

    public virtual void OnItemChange()
    {
    }

    public virtual void UpdateUI()
    {
    }

    public virtual void ReadyReposition(bool _resetPosition)
    {
    }
}
