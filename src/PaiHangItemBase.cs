/*
 * Ranking row that styles itself from the RankItemInfo held in data, and is reached through
 * ScollViewItemBase.Init. Ranks 1 to 3 get a dark name colour, the matching rank icon, a per-rank
 * frame and a hidden number label. Any other rank gets another name colour, the default frame, its
 * number as text and no icons.
 */
using UnityEngine;

public class PaiHangItemBase : ScollViewItemBase
{
    public UILabel NameLbl;
    public UILabel Rank;
    public UI2DSprite Rankbg;
    public UI2DSprite[] RankIcons;

    public override void UpdateUI()
    {
        base.UpdateUI();
        // The cast requires the bound info to be a RankItemInfo.
        RankItemInfo info = (RankItemInfo)data;
        // Ranks of 0 or below also take this branch; there no icon index matches and no frame
        // branch runs, so the frame stays as it was.
        if (info.UserRank <= 3)
        {
            NameLbl.color = new Color(94f / 255, 36f / 255, 19f / 255);
            for (int i = 0; i < RankIcons.Length; i++)
            {
                // Only the icon at index rank - 1 is shown; for example, rank 2 shows
                // RankIcons[1].
                RankIcons[i].gameObject.SetActive(i == info.UserRank - 1);
            }

            if (info.UserRank == 1)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang1");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                // The first-place frame uses no nine-slice border, while every other frame uses
                // the same border values.
                Rankbg.border = new Vector4(0, 0, 0, 0);
            }
            else if (info.UserRank == 2)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang2");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            }
            else if (info.UserRank == 3)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang3");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            }

            Rank.gameObject.SetActive(false);
        }
        else
        {
            NameLbl.color = new Color(23f / 255, 69f / 255, 69f / 255);
            Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang");
            Rankbg.type = UIBasicSprite.Type.Advanced;
            Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            Rank.gameObject.SetActive(true);
            Rank.text = string.Format("{0}", info.UserRank);
            Rank.fontSize = 40;
            // Rows are rebound as they scroll, so any top-three icon left from an earlier binding
            // has to be hidden.
            for (int i = 0, count = RankIcons.Length; i < count; i++)
            {
                RankIcons[i].gameObject.SetActive(false);
            }

        }
    }
}
