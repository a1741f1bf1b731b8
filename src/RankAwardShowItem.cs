/*
 * Fills one row of a rank-reward list. The row's start rank picks the medal, number-background and
 * row-background sprites, and the reward item ids and counts are written into a fixed set of icon
 * slots. All sprites and the shared border come from the owning reward panel passed to Init, so
 * Init must run before SetData. Slots beyond the given items are blanked, so a reused row shows no
 * leftover rewards.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 排行奖励的显示
/// </summary>
public class RankAwardShowItem : MonoBehaviour
{
    /// <summary>
    /// Owning panel that supplies every sprite and the border used by SetData; it stays null until
    /// Init is called.
    /// </summary>
    private HudWorldBossRankAward _manager;
    

    /// <summary>
    /// Reward slots filled by index; SetData expects at least as many slots as item ids.
    /// </summary>
    public List<ItemIconLbShow> m_ItemLst;
    public UI2DSprite m_NumSp;
    public UI2DSprite m_NumBgSp;
    public UILabel m_NumLb;

    public UI2DSprite m_BgSp;
    public void Init(HudWorldBossRankAward manager)
    {
        _manager = manager;
    }
    /// <summary>
    /// 需要填入的数据,int 标识开始多少名  第二个int 标识结束的名词   剩下的数据是成对出现,前面的是ItemId 后面的是数量
    /// </summary>
    /// <param name="noNum"></param>
    /// <param name="itemLst"></param>
    public void SetData(SimpleTuple<int, int> noNum, SimpleTuple<List<int>, List<int>> itemLst)
    {
        // Ranks 1 to 3 use dedicated medal art and blank the rank text, because the sprite itself
        // shows the place.
        if(noNum.Item1 ==1)
        {
            m_NumSp.sprite2D = _manager.m_No1Sp;
            m_NumBgSp.sprite2D = _manager.m_No1NumBgSp;
            //ShowNum只显示类型,不显示名次
            m_NumLb.text = string.Empty;
            m_BgSp.sprite2D = _manager.m_No1BgSp;
            m_BgSp.type = UIBasicSprite.Type.Sliced;
            m_BgSp.border = _manager.NormalNoBorder;
        }
        else if (noNum.Item1 == 2)
        {
            m_NumSp.sprite2D = _manager.m_No2Sp;
            m_NumBgSp.sprite2D = _manager.m_No2NumBgSp;
            m_NumLb.text = string.Empty;
            m_BgSp.sprite2D = _manager.m_No2BgSp;
            m_BgSp.type = UIBasicSprite.Type.Sliced;
            m_BgSp.border = _manager.NormalNoBorder;
        }
        else if (noNum.Item1 == 3)
        {
            m_NumSp.sprite2D = _manager.m_No3Sp;
            m_NumBgSp.sprite2D = _manager.m_No3NumBgSp;
            m_NumLb.text = string.Empty;
            m_BgSp.sprite2D = _manager.m_No3BgSp;
            m_BgSp.type = UIBasicSprite.Type.Sliced;
            m_BgSp.border = _manager.NormalNoBorder;
        }
        else
        {
            // Any other start rank is shown as text. An end rank of 0 means a single place, so (7,
            // 0) gives "7", while (4, 10) gives "4-10".
            m_NumSp.sprite2D = _manager.m_Normal3Sp;
            m_NumBgSp.sprite2D = null;
            if(noNum.Item2 ==0)
            {
                m_NumLb.text = noNum.Item1.ToString();
            }
            else
            {
                m_NumLb.text = noNum.Item1.ToString() + "-" + noNum.Item2.ToString();
            }
            m_BgSp.sprite2D = _manager.m_Normal3BgSp;
            m_BgSp.type = UIBasicSprite.Type.Sliced;
            // Normal rows use a fixed 10-pixel slice border on every side instead of the panel's
            // border.
            m_BgSp.border = new Vector4(10, 10, 10, 10);
        }

        // Item1 holds item ids and Item2 the matching counts at the same index. An id missing from
        // the item table leaves its slot untouched rather than cleared.
        for (int i = 0; i < itemLst.Item1.Count; i++)
        {
            NewItemData itemData = Ex.GetObject(DataManager.NewItemData, itemLst.Item1[i]);
            if(itemData!=null)
            {
                m_ItemLst[i].m_IconSp.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + itemData.IconName);
                m_ItemLst[i].m_ShowLb.text = itemLst.Item2[i].ToString();
            }
        }
        // Clears the unused slots; for example, 2 items in 4 slots clears slots 2 and 3.
        for (int i = itemLst.Item1.Count; i < m_ItemLst.Count; i++)
        {
            m_ItemLst[i].m_IconSp.sprite2D = null;
            m_ItemLst[i].m_ShowLb.text = string.Empty;
        }
    }
}
