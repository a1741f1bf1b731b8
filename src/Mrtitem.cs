/*
 * Fills one row of the rank list: rank badge and frame, player name, score, wins, win rate, rank
 * icon and three cards. MrtPanel calls Init with a player's entry. Init creates three Card objects
 * once, loads the entry's three cards into them, then calls UpdateUI to set the texts and images.
 * Invoke_FriendInfo opens the friend info HUD for the row's player.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class Mrtitem : MonoBehaviour
{
    #region Public Fields

    public UIGrid Grid;

    public UILabel PlayerName;

    public UILabel Score;

    public UILabel WinRate;

    public UILabel Wins;

    public UI2DSprite RankBg;

    public UI2DSprite[] RankIcons;

    public Transform DuanWeiItemRoot;

    private DuanWeiItem _duanWeiItem;
    private List<ParagraphData> _pvpDatas;


    #endregion

    #region Private Fields

    private MrtData m_data;

    private ParagraphData _paragraphData;

    private PARAGRAPH_TYPE _type;

    private readonly List<CardInfo> _cardInfos = new List<CardInfo>();

    private readonly List<Card> _card = new List<Card>();

    #endregion

    #region Public Methods

    public void Init(MrtPanel manager, MrtData data)
    {
        // Cards are created only on the first Init and reused after that, so _card always has the
        // three slots that the loop below indexes.
        if (_card == null || _card.Count == 0)
        {
            for (var i = 0; i < 3; i++)
            {
                Card disPlayCard = Instantiate(GameRunningData.Instance.Load<GameObject>(ResourceType.Hud + "/$Items/Card")).GetComponent<Card>();

                disPlayCard.transform.parent = Grid.transform;
                disPlayCard.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
                _card.Add(disPlayCard);
            }
        }

        m_data = data;
        _type = PARAGRAPH_TYPE.PVP;
        // The rank icon's data is looked up from the player's PvP points.
        _paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, data.pvppoint);
        _cardInfos.Clear();
        _cardInfos.Add(m_data.card1);
        _cardInfos.Add(m_data.card2);
        _cardInfos.Add(m_data.card3);

        for (var i = 0; i < _cardInfos.Count; i++)
        {
            Card disPlayCard = _card[i];
            TweenScale temp;

            // Removes any TweenScale left on a reused card.
            temp = disPlayCard.GetComponent<TweenScale>();
            if (temp != null)
            {
                Destroy(temp);
            }

            // A star count of 0 is shown as 1. CardInfo is changed through the list indexer, so it
            // must be a class, and this also changes the card object in m_data.
            if (_cardInfos[i].CardStar == 0)
            {
                _cardInfos[i].CardStar = 1;
            }
            disPlayCard.Init(DataManager.CharacterData.GetObject(_cardInfos[i].CardId), _cardInfos[i].CardStar);
            // Disables the card's collider so the cards cannot be tapped.
            disPlayCard.BoxCollider2d.enabled = false;
        }
        UpdateUI();
    }

    #endregion

    #region Private Methods
    public void UpdateUI()
    {
        for (var i = 0; i < RankIcons.Length; i++)
        {
            // rank is 1-based, so rank 2 shows RankIcons[1] at 1.2 scale. Ranks outside 1 to
            // RankIcons.Length show no icon.
            if (i == m_data.rank - 1 )
            {
                RankIcons[i].gameObject.SetActive(true);
                RankIcons[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else
            {
                RankIcons[i].gameObject.SetActive(false);
            }
        }

        // Only ranks 1 to 3 set a frame; any other rank keeps whatever frame the reused row
        // already had.
        if (m_data.rank == 1)
        {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang1");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(186.2f, 59.2f, 209.3f, 6.79f);
        }
        else if (m_data.rank == 2)
        {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang2");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(186.2f, 59.2f, 209.3f, 6.79f);
        }
        else if (m_data.rank == 3)
        {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang3");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(186.2f, 59.2f, 209.3f, 6.79f);
        }
        _pvpDatas = DataManager.GetParagraphDatasByType(PARAGRAPH_TYPE.PVP);

        PlayerName.text = m_data.name;
        Score.text = m_data.pvppoint.ToString();
        // Wins truncate total times rate: 37 games at 0.62 gives 22.94, shown as 22. WinRate
        // rounds instead: 0.627 gives 62.7 + 0.5 = 63.2, shown as 63%.
        Wins.text = ((int)(m_data.total*m_data.winrate)).ToString();
        WinRate.text = (int)(m_data.winrate*100 + 0.5) + "%";
        Common.CreateDuanWeiIcon(_paragraphData,DuanWeiItemRoot,ref _duanWeiItem);
    }

    public void Invoke_FriendInfo()
    {
        var friendInfo = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        friendInfo.SetData(m_data.uid);
    }

    #endregion

}
