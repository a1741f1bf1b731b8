/*
 * Switches the love HUD's right side between three sub-panels, indexed 0 to 2, and their tabs.
 * Init1 must run before Init, because Init opens panel 0 and OpenPanel calls the stored HudLove
 * for indices 0 and 1.
 */
using UnityEngine;

public class LoveRightPanel : MonoBehaviour
{
    public HudLove Manager
    {
        get { return this._manager; }
    }

    public LoveMajorPanel LoveMajorPanel;
    public LoveSendLikingPanel LoveSendLikingPanel;
    public LoveGetTiLiPanel LoveGetTiLiPanel;
    private HudLove _manager;

    /// <summary>
    /// Paired by index with TabDeActiveds, which needs at least as many entries as this list.
    /// </summary>
    public System.Collections.Generic.List<GameObject> TabActiveds;
    public System.Collections.Generic.List<GameObject> TabDeActiveds; 

    public void Init1(HudLove manager)
    {
        this._manager = manager;
    }

    public void Init()
    {
         this.LoveMajorPanel.Init(this);
        this.LoveSendLikingPanel.Init(this);
        this.LoveGetTiLiPanel.Init(this);

        this.Invoke_OpenLoveMajorPanel();
    }

    public void SetData()
    {
    }

    public void Invoke_OpenLoveMajorPanel()
    {
        this.OpenPanel(0);
    }

    public void Invoke_OpenLoveSendLikingPanel()
    {
        this.OpenPanel(1);
    }

    public void Invoke_OpenLoveGetTiLiPanel()
    {
        this.OpenPanel(2);
    }

    /// <summary>
    /// All three panels are hidden first, so an index outside 0 to 2 leaves none visible. Index 2
    /// shows its panel without notifying the manager. Example: index 1 with three tabs shows tab
    /// 1's active object and the deactivated objects of tabs 0 and 2.
    /// </summary>
    public void OpenPanel(int index)
    {
        this.LoveMajorPanel.gameObject.SetActive(false);
        this.LoveSendLikingPanel.gameObject.SetActive(false);
        this.LoveGetTiLiPanel.gameObject.SetActive(false);
        if (index == 0)
        {
            this.LoveMajorPanel.gameObject.SetActive(true);
            this._manager.OnOpenMajorPanel();
        }
        else if (index == 1)
        {
            this.LoveSendLikingPanel.gameObject.SetActive(true);
            this._manager.OnOpenLikingPanel();
        }
        else if (index == 2)
        {
            this.LoveGetTiLiPanel.gameObject.SetActive(true);
        }

        for (int i = 0; i < this.TabActiveds.Count; i++ )
        {
            if (i == index)
            {
                this.TabActiveds[i].gameObject.SetActive(true);
                this.TabDeActiveds[i].gameObject.SetActive(false);
            }
            else
            {
                this.TabActiveds[i].gameObject.SetActive(false);
                this.TabDeActiveds[i].gameObject.SetActive(true);
            }
        }
    }
}
