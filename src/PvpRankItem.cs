/*
 * One row of the PVP ranking. Init binds a RankInfo and looks up its tier from pvppoint. UpdateUI
 * then draws the tier badge, name, points, win rate, win count, top-three decorations and the
 * player's three cards. The three Card objects are created on the first Init and reused when the
 * row is recycled with new data. CompareTo orders rows by rank, and Invoke_FriendInfo opens the
 * listed player's info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpRankItem : MonoBehaviour, IComparable
{
    public Transform DuanWeiRoot;
    private DuanWeiItem _duanWeiItem;
    /// <summary>
    /// This field hides the inherited name property, so this.name in this class is the label.
    /// </summary>
    public UILabel name;
    public UILabel points;
    public UI2DSprite[] RankIcons;
    public UI2DSprite RankBg;
    public UILabel rank;
    [HideInInspector]
    public int ranknum;
    public UILabel winrate;
    public UILabel shengchang;
    public UIGrid m_grid;
    public int rankiconwidth;
    public int m_width;
    private RankInfo m_data;
    private ParagraphData _duanWeiData;
    private List<Card> m_cardlists = new List<Card>();

    public void Init(PVPRank manager, RankInfo data)
    {
        // Cards are built only once per row; later Init calls just rebind data.
        if (this.m_cardlists == null || this.m_cardlists.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                Card card = UnityEngine.Object.Instantiate<GameObject>(GameRunningData.Instance.Load<GameObject>(ResourceType.Hud + "/$Items/Card", CacheResType.None)).GetComponent<Card>();
                card.transform.parent = this.m_grid.transform;
                card.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                this.m_cardlists.Add(card);
            }
        }
        this.m_data = data;
        this._duanWeiData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, this.m_data.pvppoint);
        this.UpdateUI();
    }

    public void UpdateUI()
    {
        if (this.m_data == null)
        {
            return;
        }
        this.UpdateIconAndLevels();
        this.UpdateOther();
        this.UpdateCard();
    }

    private void UpdateIconAndLevels()
    {
        Common.CreateDuanWeiIcon(this._duanWeiData, this.DuanWeiRoot, ref this._duanWeiItem, false);
    }

    private void UpdateOther()
    {
        this.name.text = this.m_data.name;
        this.points.text = this.m_data.pvppoint.ToString();
        if (this.m_data.total != 0)
        {
            // Win rate rounds to the nearest percent by adding 0.5 before truncating: 7 wins of 9
            // gives 77.8 + 0.5, shown as 78%. With no games it shows 0% instead of dividing by
            // zero.
            this.winrate.text = (int)(this.m_data.win * 100.0 / this.m_data.total + 0.5) + "%";
        }
        else
        {
            this.winrate.text = "0%";
        }
        this.shengchang.text = this.m_data.win.ToString();
        this.ranknum = this.m_data.rank;
        // Ranks 1 to 3 show the matching rank icon at scale 1.2 and a dedicated frame instead of
        // the number. A rank of 0 or below also lands here, hiding every icon and leaving the
        // frame as it was.
        if (this.m_data.rank <= 3)
        {
            this.name.color = new Color(0.4627451f, 0.15294118f, 0.05882353f);
            for (int i = 0; i < this.RankIcons.Length; i++)
            {
                if (i == this.m_data.rank - 1)
                {
                    this.RankIcons[i].gameObject.SetActive(true);
                    this.RankIcons[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
                else
                {
                    this.RankIcons[i].gameObject.SetActive(false);
                }
            }
            if (this.m_data.rank == 1)
            {
                this.RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1", false);
                this.RankBg.type = UIBasicSprite.Type.Advanced;
                // Border insets for the sliced frame sprite, in the left, bottom, right, top order
                // NGUI uses for border.
                this.RankBg.border = new Vector4(170.83f, 59.2f, 149.3f, 5f);
            }
            else if (this.m_data.rank == 2)
            {
                this.RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2", false);
                this.RankBg.type = UIBasicSprite.Type.Advanced;
                this.RankBg.border = new Vector4(100f, 55.61f, 149.3f, 9.1f);
            }
            else if (this.m_data.rank == 3)
            {
                this.RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3", false);
                this.RankBg.type = UIBasicSprite.Type.Advanced;
                this.RankBg.border = new Vector4(100f, 55.61f, 149.3f, 9.1f);
            }
            this.rank.gameObject.SetActive(false);
        }
        else
        {
            this.name.color = new Color(0.047058824f, 0.27058825f, 0.1882353f);
            this.RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang", false);
            this.RankBg.type = UIBasicSprite.Type.Advanced;
            this.RankBg.border = new Vector4(21.02f, 56.83f, 7.63f, 7.13f);
            this.rank.gameObject.SetActive(true);
            this.rank.text = this.m_data.rank.ToString();
            // Every rank icon is hidden so a recycled row from the top three loses its icon.
            foreach (UI2DSprite rankIcon in this.RankIcons)
            {
                rankIcon.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateCard()
    {
        // Each card string is id:level; a missing colon or a non-numeric part makes the index or
        // int.Parse throw.
        string[] card1Parts = this.m_data.card1.Split(new char[] { ':' });
        int card1Id = int.Parse(card1Parts[0]);
        int card1Level = int.Parse(card1Parts[1]);
        string[] card2Parts = this.m_data.card2.Split(new char[] { ':' });
        int card2Id = int.Parse(card2Parts[0]);
        int card2Level = int.Parse(card2Parts[1]);
        string[] card3Parts = this.m_data.card3.Split(new char[] { ':' });
        int card3Id = int.Parse(card3Parts[0]);
        int card3Level = int.Parse(card3Parts[1]);
        Card firstCard = this.m_cardlists[0];
        // Level 0 is shown as level 1, e.g. 12:0 draws character 12 at level 1.
        if (card1Level == 0)
        {
            card1Level = 1;
        }
        firstCard.Init(DataManager.CharacterData.GetObject(card1Id), card1Level, 0, 0, 0);
        // Collider is turned off so the preview cards don't receive collider hits.
        firstCard.BoxCollider2d.enabled = false;
        Card secondCard = this.m_cardlists[1];
        if (card2Level == 0)
        {
            card2Level = 1;
        }
        secondCard.Init(DataManager.CharacterData.GetObject(card2Id), card2Level, 0, 0, 0);
        secondCard.BoxCollider2d.enabled = false;
        Card thirdCard = this.m_cardlists[2];
        if (card3Level == 0)
        {
            card3Level = 1;
        }
        thirdCard.Init(DataManager.CharacterData.GetObject(card3Id), card3Level, 0, 0, 0);
        thirdCard.BoxCollider2d.enabled = false;
        // Grid lays out the three cards again on its next update.
        this.m_grid.repositionNow = true;
    }

    public int CompareTo(object obj)
    {
        PvpRankItem other = obj as PvpRankItem;
        // An argument that isn't a PvpRankItem becomes null and throws here.
        return this.ranknum.CompareTo(other.ranknum);
    }

    public void Invoke_FriendInfo()
    {
        HudFriendInfo hudFriendInfo = HudManager.Instance.OpenHud(HudType.HudFriendInfo, false, null, true, string.Empty) as HudFriendInfo;
        hudFriendInfo.SetData(this.m_data.uid);
    }
}
