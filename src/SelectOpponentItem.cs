/*
 * One opponent row on the points-match choice screen. It shows level, name, points, rank, team
 * fighting capacity and three card icons. Init creates the three Card objects once and clears the
 * challenge flag, and UpdateUI fills the row from an Adversary. Invoke_Challenge sends the
 * count-reduction request, then builds a 3v3 room state with the player as TeamA and the opponent
 * as TeamB and broadcasts it as REC_ROOM_STATE. It also saves the opponent's uid and fighting
 * capacity to player prefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectOpponentItem : MonoBehaviour
{
    public UILabel LvLbl;
    public UILabel NameLbl;

    public UILabel RankLbl;

    public UILabel ScoreLbl;
    public UILabel FighterValue;

    public Transform Grid;

    private Adversary _data;

    /// <summary>
    /// Computed in UpdateUI and reused by Invoke_Challenge, so UpdateUI must run before a
    /// challenge.
    /// </summary>
    private int _zhandouli;

    private bool _challengeBtn;

    /// <summary>
    /// Refilled in each UpdateUI with card1 to card3 in order, so index i matches _cards[i].
    /// </summary>
    private List<CardInfo> _cardInfos = new List<CardInfo>();

    private List<Card> _cards = new List<Card>();

    public void Init(HudSelectOpponent manager)
    {
        _challengeBtn = false;
        // Cards are created only while the list is empty. Later Init calls reuse the same three.
        if (_cards == null || _cards.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var go = GameObject.Instantiate(GameRunningData.Instance.Load<GameObject>(ResourceType.Hud + "/$Items/Card")).GetComponent<Card>();
                go.transform.parent = Grid.transform;
                go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                // Cards sit 43 units apart: x = 0, 43 and 86.
                go.transform.localPosition = new Vector3(i * 43, 0, 0);
                _cards.Add(go);
            }
        }
    }

    public void UpdateUI(Adversary data)
    {
        _data = data;

        LvLbl.text = "Lv" + _data.Lv;

        NameLbl.text = string.Format("{0}", _data.Name);

        // Rank 0 means the opponent is unranked. The points label is filled the same way in both
        // branches.
        if (_data.Rank == 0)
        {
            RankLbl.text = "积分"+_data.Point;

            ScoreLbl.text = "未入榜";
        }
        else
        {
            RankLbl.text = "积分" + _data.Point;

            ScoreLbl.text = "第" + _data.Rank + "名";
        }

        // Capacity comes from the three stats and the three cards. It is shown here and kept for
        // the challenge.
        _zhandouli = Common.CalculateTeamFightingCapacity(_data.attack, _data.defence, _data.health,_data.card1,_data.card2,_data.card3);
        FighterValue.text = _zhandouli.ToString();

        _cardInfos.Clear();
        _cardInfos.Add(_data.card1);
        _cardInfos.Add(_data.card2);
        _cardInfos.Add(_data.card3);

        // The loop runs over _cards, so if Init has not run yet no card is drawn.
        for (int i = 0; i < _cards.Count; i++)
        {
            // A star count of zero is shown as one star; the opponent's card data keeps its own.
            int cardStar = _cardInfos[i].CardStar;
            if(cardStar==0)
            {
                cardStar = 1;
            }
            _cards[i].Init(DataManager.CharacterData.GetObject(_cardInfos[i].CardId),
                cardStar, 0, 0, 0);
            // The collider is turned off so the card icons do not react to taps in this row.
            _cards[i].BoxCollider2d.enabled = false;
        }
    }

    public void Invoke_Challenge()
    {
        // This guards against a second tap starting a second match. Init clears the flag when the
        // row is set up again.
        if (_challengeBtn)
            return;
        _challengeBtn = true;

        // The request goes out with a null callback, and ReduceCountSuccess runs right away rather
        // than from its reply.
        ProxyUser.Instance.ReqReduceJiFenShaiChallengeCount(null);
        ReduceCountSuccess();
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_LOUId.ToString(), _data.Uid);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_Over.ToString(), "FALSE");
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_LOTZDL.ToString(), _zhandouli);
        GameRunningData.Instance.OpponentZDL = _zhandouli;
    }


    /// <summary>
    /// Builds the room-state message locally with two entries: slot 0 is the player on TeamA and
    /// slot 1 is the opponent on TeamB. Each entry has three character ids, and its star, weapon
    /// and skin lists follow the same order.
    /// </summary>
    void ReduceCountSuccess()
    {
        var rec = new RecRoomState();
        rec.UserId = ProxyUser.Instance.UserId;
        rec.FightModeType = (byte)FightModeType.ThreeVSThree;
        rec.IsPlaying = 0;
        rec.RoomUserInfos = new RoomUserInfo[2];

        var selfInfo = new RoomUserInfo();
        selfInfo.UserId = ProxyUser.Instance.UserId;
        selfInfo.UserState = RoomUserState.Waiting;
        selfInfo.FightTeam = FightTeam.TeamA;
        selfInfo.Point = ProxyUser.Instance.RecGetUserIntegralData.info.point;
        int card1 = 0;
        int card2 = 0;
        int card3 = 0;
        // The test team is used only when the config holds exactly three ids and the first is
        // non-zero. For example, {0, 5, 6} is ignored and the player's saved cards are used.
        if (ConfigManager.Instance.Test3vs3MyTeams.Length == 3 && ConfigManager.Instance.Test3vs3MyTeams[0] != 0)//测试
        {
            card1 = ConfigManager.Instance.Test3vs3MyTeams[0];
            card2 = ConfigManager.Instance.Test3vs3MyTeams[1];
            card3 = ConfigManager.Instance.Test3vs3MyTeams[2];
        }
        else
        {
            card1 = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId;
            card2 = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId;
            card3 = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId;
        }

        selfInfo.CharacterId = new List<int>() { card1, card2, card3 };
        // Stars, weapons and skins are looked up per card id, in the same order as CharacterId.
        selfInfo.CharacterStars = new List<int>()
        {
            ProxyUser.Instance.GetCurCardStar(card1), ProxyUser.Instance.GetCurCardStar(card2),
            ProxyUser.Instance.GetCurCardStar(card3)
        };
        selfInfo.WeaponIds = new List<int>()
        {
           ProxyUser.Instance.GetCurrectFashionId(card1,ItemType.Weapon), ProxyUser.Instance.GetCurrectFashionId(card2, ItemType.Weapon),
          ProxyUser.Instance.GetCurrectFashionId(card3,ItemType.Weapon)
        };
        selfInfo.SkinIds = new List<int>()
        {
           ProxyUser.Instance.GetCurrectFashionId(card1, ItemType.Skin), ProxyUser.Instance.GetCurrectFashionId(card2, ItemType.Skin),
          ProxyUser.Instance.GetCurrectFashionId(card3, ItemType.Skin)
        };
        selfInfo.NickName = Common.GetShowNickName(ProxyUser.Instance.NickName);
        rec.RoomUserInfos[0] = selfInfo;

        // The opponent's cards come from this helper. Indexes 0 to 2 are read below, so it must
        // return three entries.
        var cardids = Common.GetJiFenShaiAdversaryCardIds(_data);
        var lansalix = Common.GetJiFenShaiAdversaryLANSALIX(_data);

        var info = new RoomUserInfo();
        info.UserId = _data.Uid;
        info.UserState = RoomUserState.Waiting;
        info.FightTeam = FightTeam.TeamB;
        info.CharacterId = new List<int>() { cardids[0].CardId, cardids[1].CardId, cardids[2].CardId };
        info.CharacterStars = new List<int>() { cardids[0].CardStar, cardids[1].CardStar, cardids[2].CardStar };
        info.WeaponIds = new List<int>() { cardids[0].WeaponId, cardids[1].WeaponId, cardids[2].WeaponId };
        info.SkinIds = new List<int>() { cardids[0].SkinId, cardids[1].SkinId, cardids[2].SkinId };
        info.NickName = _data.Name;
        // Only the first three attribute values come from the lansalix vector, converted by truncating
        // to int. The other nine are zero.
        info.AttrDic = Singleton<ProxyAttr>.Instance.CreateAttrDic((int)lansalix.x, (int)lansalix.y, (int)lansalix.z, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        info.Point = _data.Point;
        rec.RoomUserInfos[1] = info;

        // Stored before the broadcast is sent.
        ProxyRoom.Instance.JiFenShaiAdversaryData = _data;
        Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), rec);
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_StarFight, string.Empty, string.Empty, string.Empty);
    }
}
