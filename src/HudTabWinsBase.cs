/*
 * Base for tabbed HUDs, which receives a click from any TabBase registered with it.
 */
using UnityEngine;

public class HudTabWinsBase : HudBase
{
    public GameObject m_TitleLblObj;

    /// <summary>
    /// Left empty, so subclasses decide how a tab click switches content.
    /// </summary>
    public virtual void OnClickTab(TabBase tab)
    {
    }
}
