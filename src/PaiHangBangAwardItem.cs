/*
 * Shows one row of the rank-award table: the rank or rank range, the title, and up to three reward
 * items laid out in a grid. Init stores the config row and refreshes it. The three item views are
 * created once and reused, so a recycled row only re-initializes and re-activates them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaiHangBangAwardItem : MonoBehaviour
{
    public UILabel Rank;
    public UILabel ChengHao;
    public UIGrid m_grid;
    public UIDragScrollView m_DragScrollView;

    private ZhanLiRankAwardData m_data;
    private List<NewItem> inss = new List<NewItem>();
    public void Init(ZhanLiRankAwardData data)
    {
        m_data = data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null)
            return;
        UpdateRankAndName();
        UpdateItems();
    }

    private void UpdateRankAndName()
    {
        // "a" shows as a single rank and "a;b" as a range; any other length leaves the rank label
        // unchanged.
        int[] rank = Util.GetIntArrayFromString(m_data.RankRange, ';');
        if (rank.Length == 1)
        {
            Rank.text = string.Format("第 {0} 名", rank[0]);
        }
        else if (rank.Length == 2)
        {
            Rank.text = string.Format("第 {0}~{1} 名", rank[0],rank[1]);
        }
        ChengHao.text = m_data.OtherName;
    }

    private void UpdateItems()
    {
        // CreatePrefabs guarantees the three slots that the indexing below needs. All slots are
        // hidden first, so a slot with a zero count stays hidden.
        CreatePrefabs();
        inss[0].gameObject.SetActive(false);
        inss[1].gameObject.SetActive(false);
        inss[2].gameObject.SetActive(false);
        if (m_data != null && m_data.AwardID != 0)
        {
            AwardData data = DataManager.GetAwardInfo(m_data.AwardID);
            if (data.ItemNum1 != 0)
            {
                inss[0].m_alignment = AlignMentType.Vertical;
                inss[0].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                inss[0].Init(data.ItemID1, data.ItemNum1, false, true);
                inss[0].gameObject.SetActive(true);
            }
            if (data.ItemNum2 != 0)
            {
                inss[1].m_alignment = AlignMentType.Vertical;
                inss[1].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                inss[1].Init(data.ItemID2, data.ItemNum2, false, true);
                inss[1].gameObject.SetActive(true);
            }
            if (data.ItemNum3 != 0)
            {
                inss[2].m_alignment = AlignMentType.Vertical;
                inss[2].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                inss[2].Init(data.ItemID3, data.ItemNum3, false, true);
                inss[2].gameObject.SetActive(true);
            }
        }
        // Makes the grid lay out the slots again on its next update.
        m_grid.repositionNow = true;
    }


    /// <summary>
    /// Creates three NewItem views under the grid, on the first call only. Each view gets a
    /// UIDragScrollView on its background, tied to the list's scroll view, so dragging an item
    /// scrolls the list.
    /// </summary>
    public void CreatePrefabs()
    {
        if (inss.Count == 0)
        {
            for (int i = 3; i > 0; i--)
            {
                NewItem ins = GameObject.Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
                ins.transform.parent = m_grid.transform;
                ins.gameObject.SetActive(false);
                var dragScroll = ins.m_spritebg.gameObject.AddComponent<UIDragScrollView>();
                dragScroll.scrollView = m_DragScrollView.scrollView;
                inss.Add(ins);
            }
        }
    }
}
