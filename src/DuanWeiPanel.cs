/*
 * Lists every rank tier of one PARAGRAPH_TYPE as pooled DuanWeiAwardItem rows in a scrollable
 * grid. UpdateUI loads the tier data and prefab path for the type and returns the previous rows to
 * the pool. It then borrows one row per tier and schedules a grid and scroll reset a moment later.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuanWeiPanel : MonoBehaviour
{
    public PARAGRAPH_TYPE m_type = PARAGRAPH_TYPE.None;

    public UIScrollView m_scrollview;

    public UIGrid m_grid;
    private List<ParagraphData> m_data;

    public GameObject SelectIcon;

    public Vector3 m_scale = new Vector3(0.8f, 0.8f, 1f);

    private List<DuanWeiAwardItem> m_itemlists = new List<DuanWeiAwardItem>();

    private string m_path = string.Empty;

    public void Init()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        // With type None, no data or path is chosen and nothing is shown.
        if (m_type.Equals(PARAGRAPH_TYPE.None))
        {
            return;
        }
        SelectData();
        UpdateItemLists();
    }

    private void SelectData()
    {
        m_data = DataManager.GetParagraphDatasByType(m_type);
        switch (m_type)
        {
            case PARAGRAPH_TYPE.PVP:
                m_path = ResourceType.Hud.ToString() + "/$DuanWeiAward/DuanWeiAwardItem_PVP";
                break;
            case PARAGRAPH_TYPE.INTEGRAL:
                m_path = ResourceType.Hud.ToString() + "/$DuanWeiAward/DuanWeiAwardItem_INTEGRAL";
                break;
        }
    }

    private void UpdateItemLists()
    {
        ReturnResource();
        for (int i = 0; i < m_data.Count; i++)
        {
            var ins = Singleton<PoolManager>.Instance.BorrowResource(m_path, 0, CacheResType.None, true);
            ins.transform.parent = m_grid.transform;
            ins.transform.localPosition = Vector3.zero;
            ins.transform.localScale = m_scale;
            var item = ins.GetComponent<DuanWeiAwardItem>();
            // m_type is set before Init because the row chooses its reward item scale from it
            // during Init.
            item.m_type = m_type;
            item.Init(m_data[i]);
            var starIcon = item.DuanWeiRoot.GetComponentInChildren<PvpDuanWeiItem>();
            if (starIcon != null)
            {
                starIcon.Init(false);
            }
            m_itemlists.Add(item);
        }
        // Deferred 0.02 seconds through Invoke, so the reposition runs after the rows added here
        // are in place.
        Invoke("Reposition", 0.02f);
    }

    public void Reposition()
    {
        m_grid.repositionNow = true;
        m_scrollview.ResetPosition();
        // Toggling enabled runs the scroll view's OnDisable and OnEnable, so it refreshes against
        // the new content.
        m_scrollview.enabled = false;
        m_scrollview.enabled = true;
    }

    public void ReturnResource()
    {
        for (int i = 0; i < m_itemlists.Count; i++)
        {
            Singleton<PoolManager>.Instance.ReturnResource(m_path, m_itemlists[i].gameObject, true);
        }
        m_itemlists.Clear();
    }
}
