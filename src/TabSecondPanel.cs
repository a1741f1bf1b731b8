/*
 * A base class for second-level tab panels: OpenPanel shows the object and then calls SetData,
 * which subclasses override to refresh; the other hooks do nothing here.
 */
using UnityEngine;

/// <summary>
/// 标签页对应的二级面板（活动、任务）：打开时显示并刷新数据，关闭时隐藏
/// </summary>
public class TabSecondPanel : MonoBehaviour
{
    public virtual void AddListener()
    {
    }

    public virtual void ReleaseListener()
    {
    }

    /// <summary>
    /// 刷新面板数据
    /// </summary>
    public virtual void SetData()
    {
    }

    public virtual void OpenPanel()
    {
        gameObject.SetActive(true);
        SetData();
    }

    public virtual void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 所属界面关闭时调用
    /// </summary>
    public virtual void Return()
    {
    }
}
