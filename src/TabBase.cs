/*
 * A clickable tab: Init must run first, because Invoke_Open forwards the click to the owning
 * tabbed HUD.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabBase : MonoBehaviour
{
    private HudTabWinsBase _manager;
    public GameObject ShowObj;
    public List<UILabel> NameLbls;
    public RedPoint m_RedPoint;

    public void Init(HudTabWinsBase manager)
    {
        _manager = manager;
    }

    public void Invoke_Open()
    {
        _manager.OnClickTab(this);
    }

    /// <summary>
    /// ShowObj marks the selected state, and the manager sets it on every tab when one is clicked.
    /// </summary>
    public void SetShow(bool active)
    {
        ShowObj.SetActive(active);
    }


    public void ChangeTabTitle(string title)
    {
        // Null entries in the label list are skipped.
        for (int i = 0; i < NameLbls.Count; i++)
        {
            if (NameLbls[i] != null)
            {
                NameLbls[i].text = title;
            }
        }
    }
}
