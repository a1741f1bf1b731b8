/*
 * Base class for activity tab panels. Init stores the owning HudHuoDongBase. InitData and
 * FilterActivity are hooks that subclasses override; by default they store nothing and filter
 * nothing out. ChangeTitle switches between the tab window's shared title label and this panel's
 * own title node.
 */
using UnityEngine;

public class HuoDongSecondPanel : TabSecondPanel
{
    //活动标题的公用节点，活动标题需要特殊显示的Panel需要在Inspector面板设置该节点；需要统一显示，则不设置该节点
    public Transform m_TitleRoot;

    private HudHuoDongBase _manager;

    protected HuoDongType _huoDongType;

    public HudHuoDongBase Manager { get { return _manager; } }
    /// <summary>
    /// Subclasses write _huoDongType directly in Init; the setter lets outside code change it as
    /// well.
    /// </summary>
    public HuoDongType HuoDongType { get { return _huoDongType; } set { _huoDongType = value; } }

    public virtual void Init(HudHuoDongBase manager)
    {
        _manager = manager;
    }

    public virtual void InitData(ActivityBase act)
    {
    }

    /// <summary>
    /// Returns false by default; subclasses return true when they have no activity, or when their
    /// activity's FilterActivity says so.
    /// </summary>
    public virtual bool FilterActivity()
    {
        return false;
    }

    /// <summary>
    /// Without m_TitleRoot, the window's shared title label is shown. With m_TitleRoot, the shared
    /// label is hidden and the custom title node is moved to the label's world position. That last
    /// step reads m_TitleLblObj without the null check used above.
    /// </summary>
    public virtual void ChangeTitle(HudTabWinsBase tabWin)
    {
        if (m_TitleRoot == null)
        {
            if (tabWin.m_TitleLblObj != null)
            {
                if (!tabWin.m_TitleLblObj.activeSelf)
                {
                    tabWin.m_TitleLblObj.SetActive(true);
                }
            }
            return;
        }
        if (tabWin.m_TitleLblObj != null)
        {
            if (tabWin.m_TitleLblObj.activeSelf)
            {
                tabWin.m_TitleLblObj.SetActive(false);
            }
        }

        m_TitleRoot.position = tabWin.m_TitleLblObj.transform.position;
    }
}
