/*
 * Fills one rank-award row: the rank range becomes the label text, and each "id;count" award entry
 * becomes an item icon under ItemsRoot, which the grid then lays out.
 */
using UnityEngine;

/// <summary>
/// 皇宫守卫排行奖励的一行：名次范围和奖励物品
/// </summary>
public class RoyalDuelRankAwardItem : MonoBehaviour
{
    public UILabel RankLbl;
    public UIGrid ItemsRoot;

    public void Init(RoyalDuelRankAwardData data)
    {
        // RankRange "a;b"为[a, b)，只有一个数时表示a名及以后
        int[] range = Util.GetIntArrayFromString(data.RankRange, ';');
        if (range != null && range.Length == 2)
        {
            // For example, "3;6" shows 第3-5名, while "3;4" shows 第3名 because 4 - 1 is not above 3.
            RankLbl.text = range[1] - 1 > range[0] ? string.Format("第{0}-{1}名", range[0], range[1] - 1) : string.Format("第{0}名", range[0]);
        }
        else if (range != null && range.Length == 1)
        {
            RankLbl.text = string.Format("第{0}名以后", range[0]);
        }

        // AwardItem为"id;count|id;count"
        string[] items = Util.GetStringArrayFromString(data.AwardItem, '|');
        if (items == null)
        {
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            int[] item = Util.GetIntArrayFromString(items[i], ';');
            // An entry without exactly two numbers is skipped and gets no icon.
            if (item == null || item.Length != 2)
            {
                continue;
            }
            NewItem newItem = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            newItem.m_alignment = AlignMentType.OnlyPicAndNum;
            newItem.Init(item[0], item[1], false, true, false);
            newItem.transform.parent = ItemsRoot.transform;
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one;
        }
        // The layout is requested once, after every icon is under the grid.
        ItemsRoot.repositionNow = true;
    }
}
