/*
 * Renders one leaderboard row: a rank badge or number, level, name, points, team fighting capacity
 * and three character cards. On first use, Init creates the three cards. It then parses the
 * entry's chars string into CardInfo records for the capacity figure and calls UpdateUI. UpdateUI
 * draws the labels, and UpdateCard parses the same string again to set up the card visuals.
 * Invoke_FriendInfo opens the friend info hud for the entry's uid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PG;
using DG.Tweening;

public class IntegralRankItem : MonoBehaviour
{
    public UI2DSprite[] RankSprites;
    public UI2DSprite[] RankBg;
    public UI2DSprite RankNormalBg;
    public UILabel RankLabel;

    public UILabel m_level;
    public UILabel m_name;
    public UILabel m_pointscore;
    public UILabel m_teamfightval;

    public UIGrid m_grid;

    /// <summary>
    /// Filled with three cards in Init; UpdateCard indexes positions 0 to 2 directly.
    /// </summary>
    List<Card> m_cardlists = new List<Card>();
    IntegralRankData m_data;
    private List<CardInfo> _cardInfos;
    public void Init(IntegralRank manager, IntegralRankData data)
    {
        // The count check stops a recycled row from adding three more cards on every Init.
        if (m_cardlists == null || m_cardlists.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var card = GameObject.Instantiate(GameRunningData.Instance.Load<UnityEngine.GameObject>(ResourceType.Hud + "/$Items/Card", CacheResType.None)).GetComponent<Card>();
                card.transform.parent = m_grid.transform;
                card.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                m_cardlists.Add(card);
            }
        }

        m_data = data;

        // chars is parsed as ';'-separated id:star pairs, for example 101:3;205:0;310:5. Only the
        // first three pairs are read. Fewer than three pairs, or a part that is not an integer,
        // makes the indexing or Int32.Parse throw.
        string[] cardinfo = m_data.chars.Split(new char[] { ';' });

        string[] cardone = cardinfo[0].Split(new char[] { ':' });
        int c1id = Int32.Parse(cardone[0]);
        int c1lv = Int32.Parse(cardone[1]);
        CardInfo c1 = new CardInfo();
        c1.CardId = c1id;
        c1.CardStar = c1lv;

        string[] cardtwo = cardinfo[1].Split(new char[] { ':' });
        int c2id = Int32.Parse(cardtwo[0]);
        int c2lv = Int32.Parse(cardtwo[1]);
        CardInfo c2 = new CardInfo();
        c2.CardId = c2id;
        c2.CardStar = c2lv;

        string[] cardthree = cardinfo[2].Split(new char[] { ':' });
        int c3id = Int32.Parse(cardthree[0]);
        int c3lv = Int32.Parse(cardthree[1]);
        CardInfo c3 = new CardInfo();
        c3.CardId = c3id;
        c3.CardStar = c3lv;
        _cardInfos = new List<CardInfo>();
        _cardInfos.Add(c1);
        _cardInfos.Add(c2);
        _cardInfos.Add(c3);
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null)
        {
            return;
        }

        // Ranks 1 to 3 show their badge and hide the number and plain background. Rank 2, for
        // example, turns on RankSprites[1] and RankBg[1] and turns the others off. A rank of 0 or
        // below also takes this branch but matches no index, so no badge shows.
        if (m_data.rank <= 3)
        {
            RankLabel.gameObject.SetActive(false);
            for (int i = 0; i < RankSprites.Length; i++)
            {
                if (i == (m_data.rank - 1))
                {
                    RankSprites[i].gameObject.SetActive(true);
                    RankBg[i].gameObject.SetActive(true);
                }
                else
                {
                    RankSprites[i].gameObject.SetActive(false);
                    RankBg[i].gameObject.SetActive(false);
                }
                RankNormalBg.gameObject.SetActive(false);
            }
        }
        else
        {
            RankLabel.gameObject.SetActive(true);
            RankLabel.text = m_data.rank.ToString();
            for (int i = 0; i < RankSprites.Length; i++)
            {
                RankSprites[i].gameObject.SetActive(false);
                RankBg[i].gameObject.SetActive(false);
                RankNormalBg.gameObject.SetActive(true);
                // Ranks above 3 use the plain background with a number label. The sprite type and
                // border are set again on every pass of the loop.
                RankNormalBg.type = UIBasicSprite.Type.Advanced;
                RankNormalBg.border = new Vector4(20.5f, 48.75f, 7.98f, 15.34f);

            }
        }
        m_level.text = string.Format("Lv.{0}", m_data.lv);
        m_name.text = m_data.name;
     
        m_pointscore.text = "积分 " + m_data.point;
        // Capacity combines the entry's attack, defence and health with the three CardInfo records
        // from Init. Those hold the raw stars, before the 0-to-1 change that UpdateCard applies
        // for display.
        m_teamfightval.text = string.Format(Common.CalculateTeamFightingCapacity(m_data.attack, m_data.defence, m_data.health, _cardInfos[0], _cardInfos[1], _cardInfos[2]).ToString());


        UpdateCard();
    }

    private void UpdateCard()
    {
        string[] cardinfo = m_data.chars.Split(new char[] { ';' });

        string[] cardone = cardinfo[0].Split(new char[] { ':' });
        int c1id = Int32.Parse(cardone[0]);
        int c1lv = Int32.Parse(cardone[1]);

        string[] cardtwo = cardinfo[1].Split(new char[] { ':' });
        int c2id = Int32.Parse(cardtwo[0]);
        int c2lv = Int32.Parse(cardtwo[1]);

        string[] cardthree = cardinfo[2].Split(new char[] { ':' });
        int c3id = Int32.Parse(cardthree[0]);
        int c3lv = Int32.Parse(cardthree[1]);

        var card = m_cardlists[0];
        // A star of 0 is shown as 1 on the card.
        if (c1lv == 0)
        {
            c1lv = 1;
        }
        card.Init(DataManager.CharacterData.GetObject(c1id), c1lv);
        // The card's collider is turned off, so the card itself takes no touches inside the row.
        card.BoxCollider2d.enabled = false;

        var card2 = m_cardlists[1];
        if (c2lv == 0)
        {
            c2lv = 1;
        }
        card2.Init(DataManager.CharacterData.GetObject(c2id), c2lv);
        card2.BoxCollider2d.enabled = false;

        var card3 = m_cardlists[2];
        if (c3lv == 0)
        {
            c3lv = 1;
        }
        card3.Init(DataManager.CharacterData.GetObject(c3id), c3lv);
        card3.BoxCollider2d.enabled = false;
        m_grid.repositionNow = true;
    }

    public void Invoke_FriendInfo()
    {
        var hudFriendInfo = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        // Relies on Init having run, since m_data is null before that.
        hudFriendInfo.SetData((m_data.uid));
    }
}
