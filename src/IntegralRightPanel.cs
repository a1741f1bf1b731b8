/*
 * Shows the player's own integral-match summary: division icon and name, rank, points, team
 * fighting capacity and three character cards. Init creates the three cards once and calls
 * UpdateUI. UpdateUI reads the user's integral record from the proxy and, when it is present,
 * draws the division and then the cards. With no record, nothing on the panel changes.
 */
using UnityEngine;
using System.Collections.Generic;
using PG;

public class IntegralRightPanel : MonoBehaviour
{
    public Transform DuanWeiItemRoot;

    /// <summary>
    /// Passed by ref to CreateDuanWeiIcon, so that call can keep or replace the icon object across
    /// updates.
    /// </summary>
    private DuanWeiItem DuanWeiItem;
   
    public UILabel m_duabweiname;
    public UILabel m_rank;
    public UILabel m_point;
    public UILabel m_cppoint;

    public UIGrid m_grid;

    public int m_width;
 

    List<Card> m_cardlists = new List<Card>();
    private List<CardInfo> _cardInfos = new List<CardInfo>();
    UserIntegralData m_data;

    public void Init(HudIntegralMatch manager)
    {
        if (m_cardlists == null || m_cardlists.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var card = GameObject.Instantiate(GameRunningData.Instance.Load<UnityEngine.GameObject>(ResourceType.Hud + "/$Items/Card", CacheResType.None)).GetComponent<Card>();
                card.transform.parent = m_grid.transform;
                card.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                m_cardlists.Add(card);
            }
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }

        m_data = ProxyUser.Instance.RecGetUserIntegralData.info;

        if (m_data == null)
        {
            return;
        }
        UpdateDuanWei();
        UpdateCard();
    }

    void UpdateDuanWei()
    {
        // The division is looked up from the point total.
        ParagraphData data = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, m_data.point);
        var icon = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/$" + PARAGRAPH_TYPE.INTEGRAL.ToString() + "/" + data.IconName, false);
        var text = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/$" + PARAGRAPH_TYPE.INTEGRAL.ToString() + "/Text/" + data.LevelStar, false);

        m_duabweiname.text = data.AwardName;
        Common.CreateDuanWeiIcon(data, DuanWeiItemRoot, ref DuanWeiItem);
    }

    public void UpdateCard()
    {
        m_rank.text = m_data.rank.ToString();
        m_point.text = m_data.point.ToString();

        UserInfo user = ProxyUser.Instance.RecLogin.UserInfo;
        UserIntegralData data = ProxyUser.Instance.RecGetUserIntegralData.info;
        // Capacity uses the logged-in user's attack, defence and health with the record's three
        // cards. It reads the proxy record directly, which is the same object as m_data after
        // UpdateUI.
        int cpcount = Common.CalculateTeamFightingCapacity(user.Attack, user.Defence, user.Health, data.Card1, data.Card2, data.Card3);

        m_cppoint.text = cpcount.ToString();

        _cardInfos.Clear();
        _cardInfos.Add(m_data.Card1);
        _cardInfos.Add(m_data.Card2);
        _cardInfos.Add(m_data.Card3);
        // Walks the three cards created in Init, in the same order as Card1 to Card3 in
        // _cardInfos.
        for (int i = 0; i < m_cardlists.Count; i++)
        {
            // A star of 0 is shown as 1; the shared CardInfo keeps its own star.
            int cardStar = _cardInfos[i].CardStar;
            if (cardStar == 0)
            {
                cardStar = 1;
            }
            m_cardlists[i].Init(DataManager.CharacterData.GetObject(_cardInfos[i].CardId), cardStar);
            m_cardlists[i].BoxCollider2d.enabled = false;
        }

        m_grid.repositionNow = true;
    }
}
