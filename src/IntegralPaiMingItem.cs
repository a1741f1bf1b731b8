/*
 * One row of the rank-award list. Given a RankAwardData, it shows a medal icon and a framed
 * background for ranks 1 to 3, or a plain frame with the rank number, and fills its grid with up
 * to three pooled item views from the row's award record. Item views are borrowed from PoolManager
 * and tracked in m_newitemlists; UpdateItems first returns the previous ones, so a reused row
 * never stacks old items under new ones.
 */
using UnityEngine;

public class IntegralPaiMingItem : MonoBehaviour
{

    public UI2DSprite[] RankIcons;
    public UI2DSprite RankBg;
    public UILabel rank;
    int ranknum;
    public UIGrid m_grid;
    public int Numwidth = 50;
    private RankAwardData m_data;
    public UILabel m_ranknum;

    public void Init(IntegralPaiMingPanel manager, RankAwardData data)
    {
        this.m_data = data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null)
        {
            return;
        }
        UpdateRankIcon();
        UpdateItems();
    }

    //更新前三名标志
    void UpdateRankIcon()
    {
        if (m_data == null)
        {
            return;
        }
        ranknum = m_data.Id;
        // Id is used as the rank. An Id of 0 or below also takes this branch: no icon matches, all
        // are hidden, no background is set and the number label is hidden.
        if (m_data.Id <= 3)
        {
            for (int i = 0; i < RankIcons.Length; i++)
            {
                // Only the icon at index Id - 1 is shown, scaled to 1.2; for Id 2 that is
                // RankIcons[1].
                if (i == m_data.Id - 1)
                {
                    RankIcons[i].gameObject.SetActive(true);
                    RankIcons[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
                else
                {
                    RankIcons[i].gameObject.SetActive(false);
                }
            }
            if (m_data.Id == 1)
            {
                RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1");
                RankBg.type = UIBasicSprite.Type.Advanced;
                RankBg.border = new Vector4(100F, 59.2F, 149.3F, 5);
            }
            else if (m_data.Id == 2)
            {
                RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2");
                RankBg.type = UIBasicSprite.Type.Advanced;
                RankBg.border = new Vector4(100F, 55.61F, 149.3F, 9.1F);
            }
            else if (m_data.Id == 3)
            {
                RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3");
                RankBg.type = UIBasicSprite.Type.Advanced;
                RankBg.border = new Vector4(100F, 55.61F, 149.3F, 9.1F);
            }
            // The number label is hidden for the top three, whose rank is shown by the icon
            // instead.
            rank.gameObject.SetActive(false);
        }
        else
        {
            // Ranks 4 and up get the plain frame and the number as text, e.g. Id 7 shows "7", with
            // every medal icon hidden.
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(21.02F, 56.83F, 7.63F, 7.13F);
            rank.gameObject.SetActive(true);
            rank.text = m_data.Id.ToString();
            foreach (var item in RankIcons)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    void UpdateItems()
    {
        // Gives back the previous item views before borrowing new ones.
        ReturnResource();
        // The award record has three item slots; a slot whose number is 0 is skipped, so a row
        // shows zero to three items.
        AwardData infos = DataManager.GetAwardInfo(m_data.AwardID);

        if (infos.ItemNum1 != 0)
        {
            GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$Items/Item2");
            NewItem2 newItem = obj.GetComponent<NewItem2>();
            newItem.Init(infos.ItemID1, infos.ItemNum1);
            newItem.m_numLabel.fontSize = 20;
            // Drops the leading '+' that Init may put in the number text.
            newItem.m_numLabel.text = newItem.m_numLabel.text.TrimStart('+');
            // Adds a drag-scroll component to the icon, pointed at the row's own scroll view, so
            // dragging on the icon scrolls the list; the row must carry a UIDragScrollView, which
            // IntegralPaiMingPanel wires.
            UIDragScrollView drag = newItem.m_icon.gameObject.GetComponent<UIDragScrollView>();
            if (drag == null) drag = newItem.m_icon.gameObject.AddComponent<UIDragScrollView>();
            drag.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
            m_newitemlists.Add(newItem);
            // Items are parented under the grid; repositionNow at the end lays them out.
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = Vector3.one;
        }

        if (infos.ItemNum2 != 0)
        {
            GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$Items/Item2");
            NewItem2 newItem = obj.GetComponent<NewItem2>();
            newItem.Init(infos.ItemID2, infos.ItemNum2);
            newItem.m_numLabel.fontSize = 20;
            newItem.m_numLabel.text = newItem.m_numLabel.text.TrimStart('+');
            UIDragScrollView drag = newItem.m_icon.gameObject.GetComponent<UIDragScrollView>();
            if (drag == null) drag = newItem.m_icon.gameObject.AddComponent<UIDragScrollView>();
            drag.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
            m_newitemlists.Add(newItem);
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = Vector3.one;
        }

        if (infos.ItemNum3 != 0)
        {
            GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$Items/Item2");
            NewItem2 newItem = obj.GetComponent<NewItem2>();
            newItem.Init(infos.ItemID3, infos.ItemNum3);
            newItem.m_numLabel.fontSize = 20;
            newItem.m_numLabel.text = newItem.m_numLabel.text.TrimStart('+');
            UIDragScrollView drag = newItem.m_icon.gameObject.GetComponent<UIDragScrollView>();
            if (drag == null) drag = newItem.m_icon.gameObject.AddComponent<UIDragScrollView>();
            drag.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
            m_newitemlists.Add(newItem);
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = Vector3.one;
        }

        // Asks the grid to lay its children out again on its next update.
        m_grid.repositionNow = true;
    }

    System.Collections.Generic.List<NewItem2> m_newitemlists = new System.Collections.Generic.List<NewItem2>();
    public void ReturnResource()
    {
        for (int i = 0; i < m_newitemlists.Count; i++)
        {
            // Items are returned under the same pool path they were borrowed with.
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item2", m_newitemlists[i].gameObject);
        }

        m_newitemlists.Clear();
    }
}
