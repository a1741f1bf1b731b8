/*
 * Builds the tier-reward list. Each UpdateUI returns the previous rows to the pool, then borrows
 * one IntegralDuanWeiItem per record in DataManager.IntegralDuanWeiAwardsData, fills it and lays
 * out the grid again.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 段位奖励面板
/// </summary>
public class IntegralDuanWeiPanel : MonoBehaviour 
{
    public UIGrid m_grid;
    private List<IntegralDuanWeiItem> m_itemlists = new List<IntegralDuanWeiItem>();
    public void Init(HudIntegralAward manager) 
    {
        PG.PGDebug.Log("打开段位面板1");
        UpdateUI();
    }

    public void UpdateUI() 
    {
        // With no data the method returns before the old rows are handed back, so the current list
        // stays on screen.
        if (DataManager.IntegralDuanWeiAwardsData == null)
            return;

        PG.PGDebug.Log("打开段位面板2");

        ReturnResource();

        for (int i=0;i<DataManager.IntegralDuanWeiAwardsData.Count;i++) 
        {
            GameObject item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$HudIntegralAward/" + "IntegralDuanWeiItem");
            IntegralDuanWeiItem IntegralItem = item.GetComponent<IntegralDuanWeiItem>();
            IntegralItem.Init(this,DataManager.IntegralDuanWeiAwardsData[i]);
            m_itemlists.Add(IntegralItem);
            item.transform.parent = m_grid.transform;
            item.transform.localScale = Vector3.one;
        }
        // Reposition runs after all rows are parented, so the grid lays them out in one pass.
        m_grid.Reposition();
    }

    public void ReturnResource() 
    {
        for (int i = 0; i < m_itemlists.Count;i++ )
        {
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/HudIntegralAward/IntegralDuanWeiItem", m_itemlists[i].gameObject);
        }
        m_itemlists.Clear();
    }
}
