/*
 * Shows one row of a rank-reward table: the rank or rank range from data.AwardRank and the rewards
 * from data.RankReward. UpdateUI first makes sure enough DetailItem children exist under the grid.
 * It then hides them all, fills one per reward entry and repositions the grid. Last, it styles the
 * rank label, rank icons and frame. Reward items are pooled in awardItems and reused across calls,
 * and the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class RewardRankItem : MonoBehaviour
{
    /// <summary>
    /// Null until Init; UpdateUI returns early while it is null.
    /// </summary>
    private RankRewardInfo data;

    public UILabel Rank;
    public UIGrid Grid;
    public UI2DSprite Rankbg;
    public UIDragScrollView DragScrollView;
    public UI2DSprite[] RankIcons;
    /// <summary>
    /// Grows to the largest reward count seen; items beyond the current count stay hidden.
    /// </summary>
    private List<DetailItem> awardItems = new List<DetailItem>();

    //init
    public void Init(RankRewardInfo _data)
    {
        data = _data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (data == null)
        {
            return;
        }
        _UpdateItems();
        _UpdateOther();
    }

    private void _UpdateOther()
    {
        // AwardRank holds one rank or a first;last pair, so "4;10" shows as 4~10 in a smaller
        // font; any other length leaves the label unchanged.
        int[] ranks = Util.GetIntArrayFromString(data.AwardRank, ';');
        if (ranks.Length == 1)
        {
            Rank.text = string.Format("{0}", ranks[0]);
            Rank.fontSize = 40;
            // Ranks up to 3 show the matching rank icon and frame instead of the number; rank 2,
            // for example, enables RankIcons[1] only.
            if (ranks[0] <= 3)
            {
                for (int i = 0; i < RankIcons.Length; i++)
                {
                    RankIcons[i].gameObject.SetActive(i == ranks[0] - 1);
                }

                if (ranks[0] == 1)
                {
                    Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1");
                    Rankbg.type = UIBasicSprite.Type.Advanced;
                    // Rank 1's frame has a zero border, while every other frame shares one border
                    // setting.
                    Rankbg.border = new Vector4(0, 0, 0, 0);
                }
                else if (ranks[0] == 2)
                {
                    Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2");
                    Rankbg.type = UIBasicSprite.Type.Advanced;
                    Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);
                }
                else if (ranks[0] == 3)
                {
                    Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3");
                    Rankbg.type = UIBasicSprite.Type.Advanced;
                    Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);
                }

                Rank.gameObject.SetActive(false);
            }
            else
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);

                Rank.gameObject.SetActive(true);

                for (int i = 0; i < RankIcons.Length; i++)
                {
                    RankIcons[i].gameObject.SetActive(false);
                }
            }

        }
        else if (ranks.Length == 2)
        {
            Rank.text = string.Format("{0}~{1}", ranks[0], ranks[1]);
            Rank.fontSize = 25;

            Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
            Rankbg.type = UIBasicSprite.Type.Advanced;
            Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);

            Rank.gameObject.SetActive(true);
            for (int i = 0; i < RankIcons.Length; i++)
            {
                RankIcons[i].gameObject.SetActive(false);
            }
        }
    }

    private void _UpdateItems()
    {
        _CreatePrefabs();
        for (int i = 0; i < awardItems.Count; i++)
        {
            awardItems[i].gameObject.SetActive(false);
        }
        if (data != null)
        {
            // Rewards are separated by '|' and each reward's fields by ';'; the first two fields
            // go to a DetailItem, so "1001;5|1002;3" fills two items with (1001, 5) and (1002, 3).
            string[] rewards = Util.GetStringArrayFromString(data.RankReward, '|');
            for (int i = 0; i < rewards.Length; i++)
            {
                int[] atts = Util.GetIntArrayFromString(rewards[i], ';');
                // Each item is scaled to 85% every time it is filled.
                awardItems[i].transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                awardItems[i].Init(atts[0], atts[1]);
                awardItems[i].gameObject.SetActive(true);
            }
        }
        // Asks the grid to lay out again after the set of active items has changed.
        Grid.repositionNow = true;
    }

    private void _CreatePrefabs()
    {
        // Items are created only when the pool has fewer items than the reward has entries; only
        // the missing items are added.
        int length = Util.GetStringArrayFromString(data.RankReward, '|').Length;
        if (awardItems.Count < length)
        {
            for (int i = length - awardItems.Count; i > 0; i--)
            {
                // New items start hidden under the grid; _UpdateItems activates the ones it fills.
                DetailItem go = GameObject.Instantiate(PrefabLoader.Instance.DetailItemPrefab);
                go.transform.parent = Grid.transform;
                go.gameObject.SetActive(false);

                // A drag handler on the item's background lets dragging it scroll the same view as
                // this row.
                UIDragScrollView dragScrollView1 = go.SpriteBg.gameObject.AddComponent<UIDragScrollView>();
                dragScrollView1.scrollView = DragScrollView.scrollView;

                awardItems.Add(go);
            }

        }
    }
}
