/*
 * Shows the two matched teams before a battle. Init stores the HudMatchInfo owner, whose
 * ParagraphType UpdateUI uses for rank lookups, so Init must run before OpenPanel. OpenPanel
 * resets both card rows, then UpdateUI fills the cards, hero names, nicknames and rank icons from
 * ProxyRoom's room state and schedules the start effect. OnLoadBattle loads room resources, plays
 * the end effect after 1 s, and after 2 s marks loading finished and, in KOF mode, sends a ready
 * or next-round request. OnClose returns every card to its pool.
 */
using UnityEngine;

//匹配成功
public class MatchInfoPanel : MonoBehaviour {
    /// <summary>
    /// UpdateUI indexes these rows by character position, so each row needs as many cards as a user
    /// has characters.
    /// </summary>
    public HeroCard[] HeroCardsA;
    public HeroCard[] HeroCardsB;

    public GameObject[] TeamAPoints;

    public GameObject[] TeamBPoints;

    public UILabel[] TeamAName;
    public UILabel[] TeamBName;

    //玩家昵称
    public UILabel A_NickName;
    public UILabel B_NickName;

    public Transform A_DuanWeiRoot;
    public Transform B_DuanWeiRoot;
    /// <summary>
    /// Created or reused by Common.CreateDuanWeiIcon through its ref argument.
    /// </summary>
    DuanWeiItem A_DuanWeiItem;
    DuanWeiItem B_DuanWeiItem;

    public GameObject StartFxRoot;
    
    public TransformShake ShakeScreen;      //相机抖动

    public Animator Anim;
    private HudMatchInfo _manager;
    private ParagraphData _data;

    /// <summary>
    /// Once LoadBattleResourceFinish sets this, OnLoadBattle does nothing; nothing here resets it.
    /// </summary>
    private bool _loadBattleResourceFinish;


    public void Init(HudMatchInfo manager)
    {
        _manager = manager;
        Anim.gameObject.SetActive(false);
        StartFxRoot.SetActive(false);
        ShakeScreen.Init();
    }
    public void OpenPanel()
    {
        for (int i = 0; i < HeroCardsA.Length; i++)
        {
            HeroCardsA[i].Init(false);
        }
        for (int i = 0; i < HeroCardsB.Length; i++)
        {
            HeroCardsB[i].Init(false);
        }

        UpdateUI();

        gameObject.SetActive(true);
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);

    }

    public void UpdateUI()
    {
        RecRoomState roomState = ProxyRoom.Instance.RoomState;
        // A user's j-th character goes to card j of that user's team, so users on the same team
        // write to the same slots.
        for (int i = 0; i < roomState.RoomUserInfos.Length; i++)
        {
            for (int j = 0; j < roomState.RoomUserInfos[i].CharacterId.Count; j++)
            {
                CharacterData charData = DataManager.CharacterData.GetObject(roomState.RoomUserInfos[i].CharacterId[j]);
                if (roomState.RoomUserInfos[i].FightTeam == FightTeam.TeamA)
                {
                    HeroCardsA[j].Scale = 50;
                    CardInfo cardInfo = new CardInfo();
                    cardInfo.CardId = charData.Id;
                    // Stars are optional and CardStar keeps its default without them, whereas the
                    // weapon and skin lists are indexed for every character.
                    if (roomState.RoomUserInfos[i].CharacterStars != null && roomState.RoomUserInfos[i].CharacterStars.Count > 0)
                    {
                        cardInfo.CardStar = roomState.RoomUserInfos[i].CharacterStars[j];
                    }

                    cardInfo.WeaponId = roomState.RoomUserInfos[i].WeaponIds[j];
                    cardInfo.SkinId = roomState.RoomUserInfos[i].SkinIds[j];

                    // The third argument is 132 + j for team A and 135 + j for team B, so card 1
                    // of team B gets 136.
                    HeroCardsA[j].UpdateUI(cardInfo, false, 132 + j, "UI", true, false, false, false);
                    HeroCardsA[j].SetDefaultMaterial("TransparentColored");         //只影响2D图片
                    TeamAName[j].text = Common.GetNameByIp(charData.Name);
                    HeroCardsA[j].card.Shadow.SetActive(false);

                }
                else
                {
                    HeroCardsB[j].Scale = 50;
                    CardInfo cardInfo = new CardInfo();
                    cardInfo.CardId = charData.Id;

                    if (roomState.RoomUserInfos[i].CharacterStars != null && roomState.RoomUserInfos[i].CharacterStars.Count > 0)
                    {
                        cardInfo.CardStar = roomState.RoomUserInfos[i].CharacterStars[j];
                    }

                    cardInfo.WeaponId = roomState.RoomUserInfos[i].WeaponIds[j];
                    cardInfo.SkinId = roomState.RoomUserInfos[i].SkinIds[j];

                    HeroCardsB[j].UpdateUI(cardInfo, false, 135 + j, "UI", true, false, false, false);
                    TeamBName[j].text = Common.GetNameByIp(charData.Name);
                    HeroCardsB[j].card.Shadow.SetActive(false);
                }
            }


            // Rank data comes from the owner's ParagraphType and the user's Point. _data keeps
            // only the last user's value.
            _data = DataManager.GetParagraphData(_manager.ParagraphType, roomState.RoomUserInfos[i].Point);
            if (roomState.RoomUserInfos[i].FightTeam == FightTeam.TeamA)
            {
                A_NickName.text = roomState.RoomUserInfos[i].NickName;
                Common.CreateDuanWeiIcon(_data, A_DuanWeiRoot, ref A_DuanWeiItem, false);
            }
            // A user on neither team gets no nickname or rank icon.
            if (roomState.RoomUserInfos[i].FightTeam == FightTeam.TeamB)
            {
                B_NickName.text = roomState.RoomUserInfos[i].NickName;
                Common.CreateDuanWeiIcon(_data, B_DuanWeiRoot, ref B_DuanWeiItem, false);
            }
        }

        // Invoke finds the method by name, so PlayStartFx must keep that name; the effect starts
        // 0.3 s after the UI is filled.
        Invoke("PlayStartFx", 0.3f);
    }
    /// <summary>
    /// 开场特效
    /// </summary>
    public void PlayStartFx()
    {
        StartFxRoot.SetActive(true);

        Anim.gameObject.SetActive(true);
        Anim.Play("Start");

        // The start and end shakes differ only in the second argument: 8 here, 13 in PlayEndFx.
        ShakeScreen.Shake(0.3f, 8.0f, 20, 180f, false);

    }
    /// <summary>
    /// 结束特效
    /// </summary>
    public void PlayEndFx()
    {
        ShakeScreen.Shake(0.3f, 13.0f, 20, 180f, false);

        Anim.Play("End");
    }

    public void OnLoadBattle()
    {
        // Counted from this call, the end effect plays at 1 s and LoadBattleResourceFinish runs at
        // 2 s. Calling again before 2 s schedules both once more.
        if(!_loadBattleResourceFinish)
        {
            ProxyRoom.Instance.LoadRoomResources();
            Invoke("PlayEndFx", 1.0f);
            Invoke("LoadBattleResourceFinish", 2.0f);
        }
    }

    /// <summary>
    /// 战斗场景资源加载完成
    /// </summary>
    public void LoadBattleResourceFinish()
    {
        _loadBattleResourceFinish = true;
        // Only KOF mode sends a request: robot rooms ask for the next-round monitor, and all
        // others send ready.
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
        {
            if (ProxyRoom.Instance.KofRobot)
            {
                ProxyRoom.Instance.ReqNextRoundMonitor();
            }
            else
            {
                ProxyRoom.Instance.ReqReady();
            }
        }
      
    }

    public void OnClose()
    {
        // Cards go back to the pool here; OpenPanel initialises them again before the next use.
        for (int i = 0; i < HeroCardsA.Length; i++)
        {
            HeroCardsA[i].ReturnCardToPool();
        }
        for (int i = 0; i < HeroCardsB.Length; i++)
        {
            HeroCardsB[i].ReturnCardToPool();
        }
    }
}
