/*
 * Shows one rank tier row: the tier icon, the award name, the score band and up to three reward
 * items. Init stores the ParagraphData, and UpdateUI redraws everything from it. The three NewItem
 * views are created on the first update and reused on later ones. DuanWeiPanel sets m_type before
 * Init, and that value picks the item layout and scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuanWeiAwardItem : MonoBehaviour
{
    public Transform DuanWeiRoot;
    /// <summary>
    /// Passed by ref to Common.CreateDuanWeiIcon, which can assign it.
    /// </summary>
    private DuanWeiItem DuanWeiItem;

    public UILabel m_level;

    public UILabel m_AwardName;

    public UILabel m_Score;

    public UIGrid m_grid;

    public int m_width;

    public PARAGRAPH_TYPE m_type;


    private ParagraphData m_data;

    private List<NewItem> inss = new List<NewItem>();

    private string[] m_levels = new[] { "一", "二", "三", "四", "五" };

    public void Init(ParagraphData data)
    {
        m_data = data;
        UpdateUI();
    }


    public void UpdateUI()
    {
        // Without data nothing is drawn, so calling UpdateUI before Init leaves the row as it was.
        if (m_data == null)
        {
            return;
        }
        Common.CreateDuanWeiIcon(m_data, DuanWeiRoot, ref DuanWeiItem);
        UpdateAwardName();
        UpdateScore();
        UpdateItems();
    }

    private void UpdateAwardName()
    {
        m_AwardName.text = m_data.AwardName;
    }

    private void UpdateScore()
    {
        var scoreArr = m_data.ScoresArr;
        // One value means an open-ended band: [1200] shows "1200分以上" (1200 and above). Two values
        // show a range such as "800-1199分". Any other length leaves the text unchanged.
        if (scoreArr.Length == 1)
        {
            m_Score.text = string.Format("{0}分以上", scoreArr[0]);
        }
        else if (scoreArr.Length == 2)
        {
            m_Score.text = string.Format("{0}-{1}分", scoreArr[0], scoreArr[1]);
        }
    }


    private void UpdateItems()
    {
        // Item views are created only on the first call, and they exist even if the award lookup
        // below finds nothing.
        CreatePrefabs();
        var awardData = DataManager.GetAwardInfo(m_data.AwardID);
        if (awardData == null)
        {
            return;
        }
        // Each reward slot is filled only when its count is nonzero; a skipped slot is not
        // deactivated here.
        if (awardData.ItemNum1 != 0)
        {
            // PVP rows use a vertical layout at scale 1.5, and INTEGRAL rows a vertical layout at
            // 1.05. Any other type keeps the prefab's alignment and scale.
            if (m_type == PARAGRAPH_TYPE.PVP)
            {
                inss[0].m_alignment = AlignMentType.Vertical;
                inss[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (m_type == PARAGRAPH_TYPE.INTEGRAL)
            {
                inss[0].m_alignment = AlignMentType.Vertical;
                inss[0].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
            inss[0].Init(awardData.ItemID1, awardData.ItemNum1, false, true, false, 0);
            inss[0].gameObject.SetActive(true);
        }

        if (awardData.ItemNum2 != 0)
        {
            if (m_type == PARAGRAPH_TYPE.PVP)
            {
                inss[1].m_alignment = AlignMentType.Vertical;
                inss[1].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (m_type == PARAGRAPH_TYPE.INTEGRAL)
            {
                inss[1].m_alignment = AlignMentType.Vertical;
                inss[1].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
            inss[1].Init(awardData.ItemID2, awardData.ItemNum2, false, true, false, 0);
            inss[1].gameObject.SetActive(true);
        }

        if (awardData.ItemNum3 != 0)
        {
            if (m_type == PARAGRAPH_TYPE.PVP)
            {
                inss[2].m_alignment = AlignMentType.Vertical;
                inss[2].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (m_type == PARAGRAPH_TYPE.INTEGRAL)
            {
                inss[2].m_alignment = AlignMentType.Vertical;
                inss[2].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
            inss[2].Init(awardData.ItemID3, awardData.ItemNum3, false, true, false, 0);
            inss[2].gameObject.SetActive(true);
        }
        m_grid.repositionNow = true;
    }

    public void CreatePrefabs()
    {
        if (inss.Count == 0)
        {
            // Counting down from 3 simply makes three items. List order is creation order, so
            // inss[0] to inss[2] map to reward slots 1 to 3.
            for (int i = 3; i > 0; i--)
            {
                NewItem newItem = Instantiate(PrefabLoader.Instance.NewItemPrefab);
                newItem.transform.parent = m_grid.transform;
                newItem.gameObject.SetActive(false);
                UIDragScrollView scroll = newItem.m_spritebg.gameObject.AddComponent<UIDragScrollView>();
                // Each item's background forwards drags to the scroll view taken from this row's
                // own UIDragScrollView, so the row must carry that component.
                scroll.scrollView = GetComponent<UIDragScrollView>().scrollView;

                inss.Add(newItem);
            }
        }
    }
}
