/*
 * Renders one reward-tier row of the shake-tree ranking: a rank or rank range with its frame and
 * icons, plus a grid of reward items. Init stores the tier and UpdateUI redraws it. updateItems
 * first grows the pooled DetailItem list through createPrefabs so there is one item per reward,
 * hides them all, then shows and fills one per entry. updateOther sets the rank label, frame and
 * icons.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 排行榜详细页面
/// </summary>
public class ShakeTreeDetailItem : MonoBehaviour
{

    public UILabel Rank;                                //显示排名的Lbl
    public UIGrid Grid;                                 //排列奖励的Grid
    public UI2DSprite Rankbg;                           //排名背景
    public UIDragScrollView DragScrollView;             //拖动
    public UI2DSprite[] RankIcons;                      //排行icons

    //数据
    private ShakeAwardInfo data;

    //奖励;
    private List<DetailItem> awardItems = new List<DetailItem>();

    public void Init(ShakeAwardInfo _data)
    {
        data = _data;
        UpdateUI();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        if (data == null)
        {
            return;
        }
        updateItems();
        updateOther();
    }

    private void updateOther()
    {
        // AwardRank holds one rank ("2") or a range ("4;10", shown as "4~10"). Any other count of
        // numbers leaves the rank visuals as they were.
        int[] rankArr = Util.GetIntArrayFromString(data.AwardRank, ';');
        if (rankArr.Length == 1)
        {
            Rank.text = string.Format("{0}", rankArr[0]);
            Rank.fontSize = 40;
            if (rankArr[0] <= 3)
            {
                // Ranks 1 to 3 show the icon at index rank-1 and a frame of their own, and hide
                // the number label.
                for (int i = 0; i < RankIcons.Length; i++)
                {
                    RankIcons[i].gameObject.SetActive(i == rankArr[0] - 1);
                }
                if (rankArr[0] == 1)
                {
                    Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1");
                }
                else if (rankArr[0] == 2)
                {
                    Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2");
                }
                else if (rankArr[0] == 3)
                {

                    Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3");
                }
                Rank.gameObject.SetActive(false);
            }
            else
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                // Border values for the sliced (Advanced) sprite type used by the generic frame.
                Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
                Rank.gameObject.SetActive(true);
                for (int i = 0; i < RankIcons.Length; i++)
                {
                    RankIcons[i].gameObject.SetActive(false);
                }
            }
        }
        else if (rankArr.Length == 2)
        {
            Rank.text = string.Format("{0}~{1}", rankArr[0], rankArr[1]);
            // This is smaller than the size 40 used for a single rank.
            Rank.fontSize = 25;
            Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
            Rankbg.type = UIBasicSprite.Type.Advanced;
            Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            Rank.gameObject.SetActive(true);
            for (int i = 0; i < RankIcons.Length; i++)
            {
                RankIcons[i].gameObject.SetActive(false);
            }
        }
    }

    private void updateItems()
    {
        createPrefabs();

        for (int i = 0; i < awardItems.Count; i++)
        {
            awardItems[i].gameObject.SetActive(false);
        }

        if (data != null)
        {
            // RankReward is "id;count" pairs joined by '|'. For example, "1001;5|1002;3" fills two
            // items: id 1001 with count 5 and id 1002 with count 3.
            string[] _giftArray = Util.GetStringArrayFromString(data.RankReward, '|');
            for (int i = 0; i < _giftArray.Length; i++)
            {
                int[] itemInfoArr = Util.GetIntArrayFromString(_giftArray[i], ';');

                // Indexing stays in range because createPrefabs made at least as many items as
                // there are entries.
                awardItems[i].transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                awardItems[i].Init(itemInfoArr[0], itemInfoArr[1]);
                awardItems[i].gameObject.SetActive(true);
            }
        }

        Grid.repositionNow = true;
    }

    private void createPrefabs()
    {
        int currentItemNum = Util.GetStringArrayFromString(data.RankReward, '|').Length;

        // Creates only the shortfall: with 2 items already and 5 rewards, it adds 3. The list
        // never shrinks, and surplus items stay hidden.
        for (int i = currentItemNum - awardItems.Count; i > 0; i--)
        {
            DetailItem spItem = Instantiate(PrefabLoader.Instance.DetailItemPrefab);
            spItem.transform.parent = Grid.transform;
            spItem.gameObject.SetActive(false);
            // The drag relay on each item's background lets a drag that starts on a reward scroll
            // the parent list.
            UIDragScrollView uiTodFriendItem = spItem.SpriteBg.gameObject.AddComponent<UIDragScrollView>();
            uiTodFriendItem.scrollView = DragScrollView.scrollView;
            awardItems.Add(spItem);
        }
    }
}
