/*
 * Tracks the current room and its fight results, for both live matches and local robot matches, by
 * listening on the BroadcastMsg bus and keeping one lazily created instance. When matchmaking
 * reports failure, it requests a robot over HTTP, and OnGetRobot builds a two-seat RecRoomState
 * locally (local user in seat 0, robot in seat 1). In robot mode, ReqReady skips the server and
 * ReqNextRoundMonitor broadcasts a synthesized REC_START_BATTLE. Round results go through
 * RecThisKofRoundOverMonitor, which counts each seat's losses and posts the final result once a
 * seat reaches three. OnPvpRobotBattleResult then rebroadcasts REC_GAME_OVER and
 * REC_THIS_KOF_ROUND_OVER, so the handlers used for live matches also run. Integral-match results
 * are sent by ReqJiFenShaiResult, which offers one retry dialog before forcing a return to the
 * Level scene.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using ExitGames.Client.Photon;
using PG;
using UnityEngine;
using Callback = Broadcast.Callback;

public class ProxyRoom : ProxyBase {

	#region 数据

	/// <summary>
	/// Refreshed from ConfigManager.Instance.PhotonLog on every Init.
	/// </summary>
	public bool PhotonLog;

	private static ProxyRoom _instance;
	/// <summary>
	/// Created on first access and then reused; the handlers below reach their shared state through
	/// this property.
	/// </summary>
	public static ProxyRoom Instance {
		get {
            if (_instance == null)
            {
                _instance = new ProxyRoom();
            }
            return _instance;
		}
	}

	/// <summary>
	/// Null means there is no room. It is cleared on leave, on a Photon Disconnect status and in
	/// End. GetRoomUserInfo and OnChangeRoomState check for null, but GetUserInfoLength,
	/// LoadRoomResources and ReqNextRoundMonitor do not, so a room must be set before those run.
	/// </summary>
	private RecRoomState _roomState;

	public RecRoomState RoomState {
		get {
			return _roomState;
		}
		set {
			_roomState = value;
		}
	}

    /// <summary>
    /// Holds the latest start message, whether it came from the server or was built by
    /// ReqNextRoundMonitor. The robot timeout and round-over logic read its UserIds and CharIds.
    /// </summary>
    public RecStartBattle RecStartBattle;
    public RecGameOver RecGameOver;

    /// <summary>
    /// Set only by OnGameOver while a fight mode exists; Init and End clear it.
    /// </summary>
    public bool GameOver;

    /// <summary>
    /// Set by OnGetRobot and cleared on joining a room and at the end of OnGameOver. While it is
    /// true, OnGameOver gives no task credit for a win, because robot wins are credited in
    /// OnPvpRobotBattleResult instead.
    /// </summary>
    public bool IsFightToRobot = false;

	#endregion

	#region 初始化方法

    /// <summary>
    /// Drops the room and result messages. The round counters and robot flags are left alone here
    /// and are reset by Init.
    /// </summary>
    public override void End() {
        base.End();
		RoomState = null;
        RecStartBattle = null;
        RecGameOver = null;
        GameOver = false;
    }

    /// <summary>
    /// Must run before a robot match starts, because _curRound1 and _curRound2 index each seat's
    /// three-character lineup. ThisKofRoundOver is not reset here; only its setter re-arms it.
    /// </summary>
    public override void Init() {
        base.Init();

        _recKofTimeOverMonitor = false;
        _curRound1 = 0;_curRound2 = 0;

        PhotonLog = ConfigManager.Instance.PhotonLog;
        _jiFenShaiRunOut = false;
        GameOver = false;
        IsLevelWaveTrigger = false;
        IsFirstSpawnAppear = false;
        LevelWaveTriggerIndex = 0;
	}

	/// <summary>
	/// Each registration here has a matching release in ReleaseListener with the same delegate and
	/// type argument. Adding one without the other leaves a handler bound after release.
	/// </summary>
	public override void AddListener() {
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_JOIN_ROOM.ToString(), OnJoinRoom);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_LEAVE_ROOM.ToString(), OnLeaveRoom);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), OnRoomState);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_GAME_OVER.ToString(), OnGameOver);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_MATCH_RESULT.ToString(), OnMatchResult);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROBOT.ToString(), OnGetRobot);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_PHOTON_STATUS.ToString(), OnPhotoStatusChanged);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), OnRecThisKofRoundOver);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT.ToString(), OnJiFenShaiResult);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT.ToString(), OnPvpRobotBattleResult);

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.LEVEL_WAVE_TRIGGER.ToString(), OnLevelWaveTrigger);
        BroadcastMsg.Instance.AddListener(MSG_FIGHT.FIRST_SPAWN_APPEAR.ToString(), OnFirstSpawnAppear);       

    }

    public override void ReleaseListener() {
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_JOIN_ROOM.ToString(), OnJoinRoom);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_LEAVE_ROOM.ToString(), OnLeaveRoom);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), OnRoomState);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_GAME_OVER.ToString(), OnGameOver);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_MATCH_RESULT.ToString(), OnMatchResult);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROBOT.ToString(), OnGetRobot);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_PHOTON_STATUS.ToString(), OnPhotoStatusChanged);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), OnRecThisKofRoundOver);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT.ToString(), OnJiFenShaiResult);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT.ToString(), OnPvpRobotBattleResult);

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.LEVEL_WAVE_TRIGGER.ToString(), OnLevelWaveTrigger);
        BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.FIRST_SPAWN_APPEAR.ToString(), OnFirstSpawnAppear);       
    }

	#endregion

	public override void Update() {
		base.Update();
	}

	#region 数据处理

    /// <summary>
    /// Clears the robot flag, so a later game over is handled as a live match in OnGameOver's task
    /// credit.
    /// </summary>
    public void OnJoinRoom(MsgBase msg) {
        Instance.IsFightToRobot = false;
    }

    public void OnLeaveRoom(MsgBase msg) {
        RoomState = null;
    }

    public void OnRoomState(MsgBase msg) {
        // The as-cast gives null for any other message type, and null then reads as having no
        // room.
        RoomState = msg as RecRoomState;
            // OnChangeRoomState is one of the listeners on this message, so a new room state can
            // start loading the battle scene.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_ROOM_STATE.ToString());
    }

    public void OnStartBattle(MsgBase msg) {
        RecStartBattle = msg as RecStartBattle;

        // There is no null check here, unlike in OnGameOver, so FightManager.Instance.CurFightMode
        // must already exist when a start message arrives.
        FightManager.Instance.CurFightMode.GameStart();
    }

    public void OnGameOver(MsgBase msg) {
        RecGameOver = msg as RecGameOver;
        // The flag is raised only while a fight mode is active, but the statistics and analytics
        // below run either way.
        if (FightManager.Instance.CurFightMode != null) {
            GameOver = true;
            if (Application.isEditor) {
                PGDebug.LogError("游戏结束获胜者 ： " + RecGameOver.WinUserId + "\t失败者 ： " + RecGameOver.LoseUserId + "msgR.ResultFlag : " + RecGameOver.ResultFlag);                
            }
        } 

        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.KofFight, 1, 0, TaskAchieveType.Normal);

        // Only results with ResultFlag 1 are sent as analytics events, tagged by whether the local
        // user is the winner or the loser.
        if (RecGameOver.WinUserId == ProxyUser.Instance.UserId && RecGameOver.ResultFlag == 1) {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与玩家战斗掉线");
        } else if (RecGameOver.LoseUserId == ProxyUser.Instance.UserId && RecGameOver.ResultFlag == 1) {            
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与机器人战斗掉线失败");
        }

        // A robot win reaches this line through the broadcast in OnPvpRobotBattleResult while
        // IsFightToRobot is still true. That keeps it from being credited twice, because that
        // method credits the task itself.
        if (!IsFightToRobot && RecGameOver.WinUserId == ProxyUser.Instance.UserId) {
            TaskManager.Instance.UserStatisticsFight(SystemType.JueDouChang);
        }

        Instance.IsFightToRobot = false;
        // Marks the match as finished; OnGetRobot writes "FALSE" to the same key when a robot
        // match begins.
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE");
    }

    public RecMatchResult RecMatchFailure;
    /// <summary>
    /// MatchResult 0 falls back to a robot and drops the Photon connection. MatchResult 1 clears
    /// KofRobot, so ReqReady goes to the server. Any other value is ignored.
    /// </summary>
    public void OnMatchResult(MsgBase msg) {
        RecMatchFailure = msg as RecMatchResult;
        if (RecMatchFailure.MatchResult == 0) {
            PGDebug.LogError("匹配失败");
            ReqRobt();
            PhotonSocket.Instance.Disconnect();
        } else if (RecMatchFailure.MatchResult == 1) {
            PGDebug.LogError("匹配成功");
            KofRobot = false;
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Match, "匹配到玩家");
        }
    }

    public RecPhotonStatus RecPhotonStatus;
    /// <summary>
    /// The received integer is cast to Photon's StatusCode. Only Connect and Disconnect act; the
    /// server-side disconnect cases do nothing.
    /// </summary>
    public void OnPhotoStatusChanged(MsgBase msg) {
        RecPhotonStatus = msg as RecPhotonStatus;
        switch ((StatusCode)RecPhotonStatus.StatusCode) {
            case StatusCode.Connect:
                BroadcastMsg.Instance.Broadcast(MSG_HUD.PHOTON_CONNECT.ToString());
                break;
            case StatusCode.Disconnect:
                // The room is cleared and the socket closed before PHOTON_DISCONNECT goes out, so
                // its listeners already see no room.
                Instance.RoomState = null;
                PhotonSocket.Instance.Disconnect();
                
                BroadcastMsg.Instance.Broadcast(MSG_HUD.PHOTON_DISCONNECT.ToString());
                break;
            case StatusCode.DisconnectByServerTimeout:

                break;
            case StatusCode.DisconnectByServerLogic:

                break;
            case StatusCode.DisconnectByServerUserLimit:
                
                break;
        }
    }

    /// <summary>
    /// Receives both server round results and the ones this class builds for robot matches. Only a
    /// FightModeKOF mode receives them; any other mode ignores them.
    /// </summary>
    public void OnRecThisKofRoundOver(MsgBase msg) {
        RecThisKofRoundOver recRecThisKofRoundOver = msg as RecThisKofRoundOver;
        FightModeKOF fightMode = FightManager.Instance.CurFightMode as FightModeKOF;
        if (fightMode != null) {
            fightMode.ThisRoundResult(recRecThisKofRoundOver.WinUserId, (FightOverType)recRecThisKofRoundOver.ResultFlag);
        }
    }

	#endregion

    #region 机器人数据
    /// <summary>
    /// Sends the robot request over HTTP. OnGetRobot is the handler registered for the REQ_ROBOT
    /// web message.
    /// </summary>
    public void ReqRobt() {
        ReqRobot reqRobot = new ReqRobot();
        reqRobot.HttpRequest();
    }

    /// <summary>
    /// True selects the local robot flow in ReqReady and RecKofTimeOverMonitor. It is set in
    /// OnGetRobot and cleared when a live match is found.
    /// </summary>
    public bool KofRobot;
    public RecRobot RecRobot;
    /// <summary>
    /// Builds a complete room locally in place of a server room state. The CHANGE_ROOM_STATE
    /// broadcast at the end then starts the battle scene through OnChangeRoomState.
    /// </summary>
    public void OnGetRobot(RecWebBase msg) {
        RecRobot = msg as RecRobot;
        if (Application.isEditor)PGDebug.LogError("匹配机器人成功 " + RecRobot.card1.CardId + "\t" + RecRobot.card2.CardId + "\t" + RecRobot.card3.CardId);

        Instance.IsFightToRobot = true;      

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JDC_LOUId.ToString(), RecRobot.uid);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "FALSE");
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Match, "匹配到机器人");

        // An existing room object is reused, but every field the fight reads is overwritten below.
        if (RoomState == null) RoomState = new RecRoomState();

        RoomState.FightModeType = (int) FightModeType.KOF;
        KofRobot = true;
        
        RoomState.IsPlaying = 0;
        RoomState.RoomUserInfos = new RoomUserInfo[2];
        // Random.Range with int bounds excludes the upper bound, so the result is 0 or 1. The
        // local user takes Red when the robot is Blue and Blue otherwise.
        FightTeam robotTeam = (FightTeam) UnityEngine.Random.Range(0, 2);

        for (int i = 0; i < RoomState.RoomUserInfos.Length; i++) {
            if (i == 0) {
                RoomState.RoomUserInfos[i].UserId = ProxyUser.Instance.UserId;
                RoomState.RoomUserInfos[i].UserState = RoomUserState.Waiting;
                RoomState.RoomUserInfos[i].FightTeam = robotTeam == FightTeam.Blue ? FightTeam.Red : FightTeam.Blue;
                // Star, weapon and skin lists start as three zeros so the indexed writes below
                // have slots. In the test branch they stay zero.
                RoomState.RoomUserInfos[i].CharacterStars = new List<int>(){
					0,0,0
				};
                RoomState.RoomUserInfos[i].WeaponIds = new List<int>(){
					0,0,0
				};
                RoomState.RoomUserInfos[i].SkinIds = new List<int>(){
					0,0,0
				};

                // A test lineup in the config replaces the real one only when it holds exactly
                // three ids. A null or wrongly sized array falls back to the player's PVP cards.
                if (ConfigManager.Instance.TestPvpMyTeams == null || ConfigManager.Instance.TestPvpMyTeams.Length != 3) {
                    RoomState.RoomUserInfos[i].CharacterId = new List<int>(){
					    0,
					    0,
					    0
				    };
                    // Character ids and stars come from the PVP info cards. Weapons and skins are
                    // looked up as the user's current fashion items for each card.
                    RoomState.RoomUserInfos[i].CharacterId[0] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[1] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[2] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId;
                    RoomState.RoomUserInfos[i].CharacterStars[0] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardStar ;
                    RoomState.RoomUserInfos[i].CharacterStars[1] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardStar ;
                    RoomState.RoomUserInfos[i].CharacterStars[2] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardStar ;
                    RoomState.RoomUserInfos[i].WeaponIds[0] = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ItemType.Weapon);
                    RoomState.RoomUserInfos[i].WeaponIds[1] = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ItemType.Weapon);
                    RoomState.RoomUserInfos[i].WeaponIds[2] = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId, ItemType.Weapon);
                    RoomState.RoomUserInfos[i].SkinIds[0] = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ItemType.Skin);
                    RoomState.RoomUserInfos[i].SkinIds[1] = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ItemType.Skin);
                    RoomState.RoomUserInfos[i].SkinIds[2] = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId, ItemType.Skin);
                } else {
                    RoomState.RoomUserInfos[i].CharacterId = new List<int>(ConfigManager.Instance.TestPvpMyTeams);                    
                }

                RoomState.RoomUserInfos[i].NickName = Common.GetShowNickName(ProxyUser.Instance.NickName);
                RoomState.RoomUserInfos[i].Point = ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint;

                if (Application.isEditor) {
                    PGDebug.LogError("自己的出战阵容" + RoomState.RoomUserInfos[i].CharacterId[0] + "\t" + RoomState.RoomUserInfos[i].CharacterId[1] + "\t" + RoomState.RoomUserInfos[i].CharacterId[2]);
                }

            } else {
                // The robot seat copies the uid, cards, stars, weapons and skins straight from the
                // web reply.
                RoomState.RoomUserInfos[i].UserId = RecRobot.uid;
                RoomState.RoomUserInfos[i].UserState = RoomUserState.Waiting;
                RoomState.RoomUserInfos[i].FightTeam = robotTeam;
                RoomState.RoomUserInfos[i].CharacterStars = new List<int>(){
					0,0,0
				};
                RoomState.RoomUserInfos[i].WeaponIds = new List<int>(){
					0,0,0
				};
                RoomState.RoomUserInfos[i].SkinIds = new List<int>(){
					0,0,0
				};
                // Same test override as for the local user, using TestPvpRobots.
                if (ConfigManager.Instance.TestPvpRobots == null || ConfigManager.Instance.TestPvpRobots.Length != 3) {
                    RoomState.RoomUserInfos[i].CharacterId = new List<int>(){
					    0,
					    0,
					    0
				    };
                    RoomState.RoomUserInfos[i].CharacterId[0] = RecRobot.card1.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[1] = RecRobot.card2.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[2] = RecRobot.card3.CardId;
                    RoomState.RoomUserInfos[i].CharacterStars[0] = RecRobot.card1.CardStar;
                    RoomState.RoomUserInfos[i].CharacterStars[1] = RecRobot.card2.CardStar;
                    RoomState.RoomUserInfos[i].CharacterStars[2] = RecRobot.card3.CardStar;
                    RoomState.RoomUserInfos[i].WeaponIds[0] = RecRobot.card1.WeaponId;
                    RoomState.RoomUserInfos[i].WeaponIds[1] = RecRobot.card2.WeaponId;
                    RoomState.RoomUserInfos[i].WeaponIds[2] = RecRobot.card3.WeaponId;
                    RoomState.RoomUserInfos[i].SkinIds[0] = RecRobot.card1.SkinId;
                    RoomState.RoomUserInfos[i].SkinIds[1] = RecRobot.card2.SkinId;
                    RoomState.RoomUserInfos[i].SkinIds[2] = RecRobot.card3.SkinId;
                } else {
                    RoomState.RoomUserInfos[i].CharacterId = new List<int>(ConfigManager.Instance.TestPvpRobots);                    
                }               

                RoomState.RoomUserInfos[i].NickName = Common.GetShowNickName(RecRobot.name);
                RoomState.RoomUserInfos[i].Point = RecRobot.point;
            }
        }

        // Trace: both UserIds are nonzero, so the count is 2 and IsPlaying is 0. Both seats are
        // Waiting, so OnChangeRoomState finds them all ready and loads the battle scene.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_ROOM_STATE.ToString());
    }
    #endregion

    #region 请求创建房间
    public void LoadRoomResources() {
        // Requires RoomState to be set; the stored integer is cast to FightModeType to pick the
        // mode.
        FightManager.Instance.CreateFightMode((FightModeType)Instance.RoomState.FightModeType);
    }

    /// <summary>
    /// Counts the seats with a nonzero UserId, so an empty seat has UserId 0. For example, seats
    /// with ids 5 and 0 count as 1.
    /// </summary>
    public int GetUserInfoLength() {
        int userCount = 0;
        for (int i = 0; i < RoomState.RoomUserInfos.Length; i++) {
            if (RoomState.RoomUserInfos[i].UserId != 0) {
                userCount++;
            }
        }

        return userCount;
    }

    /// <summary>
    /// In a live room this tells the server the user is ready. In robot mode no request is sent and
    /// the next round starts locally at once.
    /// </summary>
    public void ReqReady() {
        if (!Instance.KofRobot) {
            ReqRoomReady roomReady = new ReqRoomReady();
            roomReady.UserId = ProxyUser.Instance.UserId;
            roomReady.SendMessage();
        } else {
            { //机器人
                ReqNextRoundMonitor();
            }
        }
    }
    #endregion
    #region 请求准备战斗
    /// <summary>
    /// Searches seats linearly by user id. When there is no room or no match, it returns a new
    /// RoomUserInfo instead of null, so callers must check its UserId.
    /// </summary>
    public RoomUserInfo GetRoomUserInfo(int userId) {
        if (RoomState != null) {
            for (int i = 0; i < RoomState.RoomUserInfos.Length; i++) {
                if (RoomState.RoomUserInfos[i].UserId == userId) {
                    return RoomState.RoomUserInfos[i];
                }
            }
        }
        return new RoomUserInfo();
    }

    public void OnChangeRoomState() {    
        // No room, no occupied seat, or a room already playing all do nothing. The one-seat branch
        // also has no effect.
        if (Instance.RoomState == null || Instance.GetUserInfoLength() == 0 || Instance.RoomState.IsPlaying == 1) {//未出角色
                
        } else if (Instance.GetUserInfoLength() == 1) {//已出角色1， 2出
            if (Instance.RoomState.RoomUserInfos[0].UserState == RoomUserState.Waiting) {
            }
        } else if (Instance.GetUserInfoLength() > 1) {//准备
                // isAllReady stays true only if every checked seat is Waiting; any other state
                // clears it. Seats are read by index up to the occupied count, so occupied seats
                // are expected first.
                bool isAllReady = true;
                for (int i = 0; i < Instance.GetUserInfoLength(); i++) {
                    if (Instance.RoomState.RoomUserInfos[i].UserState == RoomUserState.Waiting) {
                        continue;
                    }

                    isAllReady = false;
                }

                if (isAllReady) {
                    //进入战斗
                    if (HudManager.Instance.GetHud(HudType.Hud3vs3Ready) != null) {
                        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.KOF;
                        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, 0);
                    } else {
                        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.ThreeVSThree;
                        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, 0);
                    }
                }
        }
    }
    #endregion

    #region 积分赛结算
    /// <summary>
    /// The last request is kept so OnJiFenShaiResult can read its winner and loser ids, and the
    /// stored arguments let the retry dialog resend it.
    /// </summary>
    public Adversary JiFenShaiAdversaryData;
    private ReqJiFenShaiResult _reqJiFenShaiResult;
    private bool _jiFenShaiRunOut = false;
    /// <summary>
    /// Number of attempts already made; a negative value turns off the retry dialogs entirely.
    /// </summary>
    private int _reqingJiFenShaiResultCount;
    private int _jiFenShaiWinUserId;
    private int _jiFenShaiLoseUserId;

    public void ReqJiFenShaiResult(int winUserId, int loseUserId, bool runOut = false, int connectCount = 0) {        
        // The arguments are stored first so that ReqJiFenShaiResultFailedCallback can resend the
        // same request with the updated attempt count.
        _reqingJiFenShaiResultCount = connectCount;
        _jiFenShaiRunOut = runOut;
        _jiFenShaiWinUserId = winUserId;
        _jiFenShaiLoseUserId = loseUserId;

        int myTeamCp = 0;
        // Any exception while computing the team fighting capacity is swallowed, leaving myTeamCp
        // at 0, and the request is still sent.
        try {
            if (ProxyUser.Instance.RecGetUserIntegralData != null && ProxyUser.Instance.RecGetUserIntegralData.info != null) {
                myTeamCp = Common.CalculateTeamFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, ProxyUser.Instance.RecLogin.UserInfo.Defence, ProxyUser.Instance.RecLogin.UserInfo.Health,
                    ProxyUser.Instance.RecGetUserIntegralData.info.Card1, ProxyUser.Instance.RecGetUserIntegralData.info.Card2, ProxyUser.Instance.RecGetUserIntegralData.info.Card3);
            }
        }
        catch (Exception) {
        }        
        // The opponent's capacity is not computed here; it is read back from PlayerPrefs under
        // JFS_LOTZDL.
        int otherTeamCp = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JFS_LOTZDL.ToString());

        _reqJiFenShaiResult = new ReqJiFenShaiResult();
        _reqJiFenShaiResult.WinUId = winUserId;
        _reqJiFenShaiResult.LoseUId = loseUserId;
        _reqJiFenShaiResult.UserTeamCp = myTeamCp;
        _reqJiFenShaiResult.OpponentTeamCp = otherTeamCp;

        // A negative connectCount leaves out the failure callback. OnJiFenShaiResult applies the
        // same check, so such a request gets no retry dialog.
        if (_reqingJiFenShaiResultCount >= 0) {
            _reqJiFenShaiResult.ReqFailedCallback = ReqJiFenShaiResultFailedCallback;
        }
        _reqJiFenShaiResult.HttpRequest();
    }

    /// <summary>
    /// Trace: the first send uses count 0, and a failure makes it 1, which shows a Reconnect/Exit
    /// dialog. The retry sends with 1, and a second failure makes it 2, which shows only an Exit
    /// dialog. So one retry is offered.
    /// </summary>
    private void ReqJiFenShaiResultFailedCallback(int errorResult) {
        _reqingJiFenShaiResultCount++;
        if (_reqingJiFenShaiResultCount < 2) {
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, HudDialog.FightResultReConnect, new Callback(() => {
                ReqJiFenShaiResult(_jiFenShaiWinUserId, _jiFenShaiLoseUserId, _jiFenShaiRunOut, _reqingJiFenShaiResultCount);
            }), new Callback(() => {
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, ignoreLoadPic: true);
            }), "重连", "退出");
        } else {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, HudDialog.FightResultError, new Callback(() => {
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, ignoreLoadPic: true);
            }), null, "退出", "取消");
        }
    }

    public void OnJiFenShaiResult(RecWebBase msg) {        
        // Any non-success result stops here. -612004 shows the blacklist tip with no retry; other
        // codes go to the retry dialog.
        if (msg != null && msg.Result != (int)ResultTypeWeb.STATE_SUCCESS) {
            if (msg.Result == -612004) {
                HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.ThreeVsThree]);
                return;
            }
            if (_reqingJiFenShaiResultCount >= 0) {
                ReqJiFenShaiResultFailedCallback(msg.Result);
            }
            return;
        }

        RecJiFenShaiResult recJiFenShaiResult = msg as RecJiFenShaiResult;
        // The settlement panel opens only while the battle scene is loaded. It takes the winner
        // and loser from the stored request and the score changes from the reply.
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString()) { //战斗: 这个数据返回后才弹出结算界面
            Hud3vs3BattleSettle hud = HudManager.Instance.OpenHud(HudType.Hud3vs3BattleSettle, false, null, true, string.Empty) as  Hud3vs3BattleSettle;
            if (hud != null) {
                hud.UpdateUI(_reqJiFenShaiResult.WinUId, _reqJiFenShaiResult.LoseUId, recJiFenShaiResult.WinAddScore, recJiFenShaiResult.LoseAddScore);
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.JIFENSHAI_BATTLE_RESULT.ToString()); //刷新排行榜界面
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_Over.ToString(), "TRUE");

        if (_reqJiFenShaiResult.WinUId == ProxyUser.Instance.UserId) { //获得胜利
            Dictionary<int, int> balanceGoldDic = new Dictionary<int, int>();
            // The coin reward is the static reward times the player level, cast to int. For
            // example, a reward of 50 at level 12 gives 600 coins. The loss branch differs only in
            // which reward constant it reads.
            balanceGoldDic.Add((int) ItemId.Coin, (int) (Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv));
            ProxyUser.Instance.ExChangeItemTip = "积分赛_战斗结果";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.英雄大会, SourceGetChineseType.英雄大会,
               SourceUseChineseType.NONE, SourceUseChineseType.NONE,
               new Dictionary<int, int>(), balanceGoldDic,
               1, attachPop: false);
        } else { //失败
            Dictionary<int, int> balanceGoldDic = new Dictionary<int, int>();
            balanceGoldDic.Add((int) ItemId.Coin, (int) (Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv));
            ProxyUser.Instance.ExChangeItemTip = "积分赛_战斗结果";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.英雄大会, SourceGetChineseType.英雄大会,
              SourceUseChineseType.NONE, SourceUseChineseType.NONE,
              new Dictionary<int, int>(), balanceGoldDic,
               1, attachPop: false);
        }

        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.IntegralFight, 1, 0, TaskAchieveType.Normal);
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.IntegralFightCount, ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(SevenDayCeleType.IntegralFightCount) + 1);
	    // Separate counters on ProxyNewYear are raised when any of the three integral cards has
	    // the id in each check.
	    if (ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId == 102 ||
	        ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId == 102 ||
            ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId == 102)
	    {
            Singleton<ProxyNewYear>.Instance.AddWuLinYangGuoCount(1);
	    }
        if (ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId == 103 ||
	        ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId == 103 ||
            ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId == 103)
	    {
            Singleton<ProxyNewYear>.Instance.AddWuLinLongErCount(1);
	    }
        if (ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId == 149 ||
	        ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId == 149 ||
            ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId == 149)
	    {
            Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.WuLinDongXieCount, 1);
	    }
        if (_reqJiFenShaiResult.WinUId == ProxyUser.Instance.UserId) { //获得胜利
            TaskManager.Instance.UserStatisticsFight(SystemType.JiFenShai);
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.IntegralFightWin, 1, true);

            // The extra counter needs all three integral cards to be grade C, and only on a win.
            if (Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId).Level == (int)CARD_LEVEL.C
                && Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId).Level == (int)CARD_LEVEL.C
                && Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId).Level == (int)CARD_LEVEL.C)
            {
                Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.WuLin3CCount, 1);
            }
        }

        // A run-out is logged as such even when the local user won; otherwise the event records a
        // win or a loss.
        if (_jiFenShaiRunOut) {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Result, "逃跑");
        } else if (_reqJiFenShaiResult.WinUId == ProxyUser.Instance.UserId) {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Result, "胜利");

        } else {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Result, "失败");
        }
    }


	#endregion


    /// <summary>
    /// Set by the wave and first-spawn handlers below and reset by Init. The handlers rebroadcast
    /// under _BY_PROXY names, so listeners can read these flags after the event.
    /// </summary>
    public bool IsLevelWaveTrigger;
    public int LevelWaveTriggerIndex = 0;
    public bool IsFirstSpawnAppear;

    private void OnLevelWaveTrigger(int index) {
        IsLevelWaveTrigger = true;
        LevelWaveTriggerIndex = index;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LEVEL_WAVE_TRIGGER_BY_PROXY.ToString());
    }

    private void OnFirstSpawnAppear() {
        IsFirstSpawnAppear = true;
        BroadcastMsg.Instance.Broadcast(MSG_FIGHT.FIRST_SPAWN_APPEAR_BY_PROXY.ToString());
    }

    #region 神仙轮次逻辑
    /// <summary>
    /// Starts one robot round locally. Each seat's character, weapon and skin are taken at its own
    /// round index; for example, after the user has lost one round, _curRound1 is 1, so seat 0
    /// fields its second character. The indices must stay below 3.
    /// </summary>
    public void ReqNextRoundMonitor() { 
        
           for (int i = 0; i < Instance.RoomState.RoomUserInfos.Length; i++) {
                // With every seat Ready, the CHANGE_ROOM_STATE broadcast below fails the
                // all-Waiting check in OnChangeRoomState, so the scene does not load again.
                Instance.RoomState.RoomUserInfos[i].UserState = RoomUserState.Ready;
            }

            RecStartBattle recStartBattle = new RecStartBattle();
        recStartBattle.UserIds = new int[2];
        recStartBattle.CharIds = new int[2];
        recStartBattle.WeaponIds = new int[2];
        recStartBattle.SkinIds = new int[2];
            recStartBattle.UserIds[0] = Instance.RoomState.RoomUserInfos[0].UserId;
            recStartBattle.UserIds[1] = Instance.RoomState.RoomUserInfos[1].UserId;

        recStartBattle.CharIds[0] = Instance.RoomState.RoomUserInfos[0].CharacterId[_curRound1];
        recStartBattle.CharIds[1] = Instance.RoomState.RoomUserInfos[1].CharacterId[_curRound2];
            recStartBattle.WeaponIds[0] = Instance.RoomState.RoomUserInfos[0].WeaponIds[_curRound1];
            recStartBattle.WeaponIds[1] = Instance.RoomState.RoomUserInfos[1].WeaponIds[_curRound2];
            recStartBattle.SkinIds[0] = Instance.RoomState.RoomUserInfos[0].SkinIds[_curRound1];
            recStartBattle.SkinIds[1] = Instance.RoomState.RoomUserInfos[1].SkinIds[_curRound2];

            BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_ROOM_STATE.ToString());
            // This broadcast runs OnStartBattle, which stores the message and starts the fight
            // mode, just as a server start would.
            BroadcastMsg.Instance.Broadcast(MSG_TYPE.REC_START_BATTLE.ToString(), (MsgBase)recStartBattle);
        // Re-arms the timeout check for the new round.
        _recKofTimeOverMonitor = false;
    }

    /// <summary>
    /// Limits the timeout evaluation to one per round; ReqNextRoundMonitor and Init clear it.
    /// </summary>
    private bool _recKofTimeOverMonitor;
    private int _curRound1, _curRound2;
    public void RecKofTimeOverMonitor() {
        // The guard is set before the null check, so with no start message it stays set until the
        // next round or Init.
        if (Instance.KofRobot && !_recKofTimeOverMonitor) {
            _recKofTimeOverMonitor = true;
            int winUserId = 0, loseUserId = 0;
            CharacterBase left = null;
            if(RecStartBattle == null) return;
            // Seat 0's character wins by default, and seat 1's replaces it if its health is
            // greater or equal. For example, 40 against 40 gives the win to UserIds[1]. If only
            // one character is found, it wins and the loser id stays 0.
            for (int i = 0; i < RecStartBattle.UserIds.Length; i++) {
                CharacterBase cb = CharacterManager.Instance.GetCharacter(RecStartBattle.UserIds[i], RecStartBattle.CharIds[i], null);
                if (cb != null) {
                    if (left != null) {
                        if (cb.CharacterUnit.CurHealth > left.CharacterUnit.CurHealth) {
                            winUserId = cb.OneCharacterData.UserId;
                            loseUserId = left.OneCharacterData.UserId;
                        } else if (cb.CharacterUnit.CurHealth == left.CharacterUnit.CurHealth) {
                            winUserId = cb.OneCharacterData.UserId;
                            loseUserId = left.OneCharacterData.UserId;
                        } else {
                            winUserId = left.OneCharacterData.UserId;
                            loseUserId = cb.OneCharacterData.UserId;
                        }
                    } else {
                        winUserId = cb.OneCharacterData.UserId;
                    }                   
                }

                left = cb;
            }   
            RecThisKofRoundOverMonitor(winUserId, loseUserId, FightOverType.TimeOutOver);
        }
    }
    #endregion


    //个人赛是否已发送战斗结算
    private bool _thisKofRoundOver = false;
    /// <summary>
    /// The setter is the only way to re-arm RecThisKofRoundOverMonitor after a round has been
    /// reported.
    /// </summary>
    public bool ThisKofRoundOver {
        get {
            return _thisKofRoundOver;
        }
        set {
            _thisKofRoundOver = value;
        }
    }
    public void RecThisKofRoundOverMonitor(int winUserId, int loseUserId, FightOverType type) {
        // Only the first report per round counts; later ones are ignored until ThisKofRoundOver is
        // set back to false.
        if (_thisKofRoundOver) {
            return;
        }
        _thisKofRoundOver = true;

        // A loss is charged to seat 0 only when it is the loser. Any other loseUserId, including 0
        // from a timeout with one character, is charged to seat 1.
        if (RecStartBattle.UserIds[0] == loseUserId) {
            if (_curRound1 < 3) {
                _curRound1++;
            }
        } else {
            if (_curRound2 < 3) {
                _curRound2++;
            }
        }

        // Trace: if seat 0 has lost twice (_curRound1 is 2) and loses again, the count reaches 3
        // and the match result is posted instead of a round-over message.
        if (_curRound1 >= 3 || _curRound2 >= 3) {//战斗结束
            // The robot id is whichever of the two ids is not the local user.
            ReqPvpRobotBattleResult(winUserId == ProxyUser.Instance.UserId ? loseUserId : winUserId, winUserId, loseUserId, type);
        } else {
            RecThisKofRoundOver recRecThisKofRoundOver = new RecThisKofRoundOver();
            recRecThisKofRoundOver.WinUserId = winUserId;
            recRecThisKofRoundOver.ResultFlag = (byte)type;
            BroadcastMsg.Instance.Broadcast(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), (MsgBase)recRecThisKofRoundOver);
        }
    }

    #region 匹配机器人的战斗结果请求
    /// <summary>
    /// Retry state for the robot result request; a negative count turns off the retry dialogs, as
    /// for the integral result.
    /// </summary>
    public int _reqingRobotBattleResultCount;
    public int _reqingWinUserId;
    public int _reqingLoseUserId;
    public int _reqingRobotId;
    public FightOverType _reqingFightOverType;
    private ReqPvpRobotBattleResult _reqPvpRobotBattleResult;

    public void ReqPvpRobotBattleResult(int robotUid, int winUid, int loseUid, FightOverType fightOverType, int connectCount = 0) {
        _reqingWinUserId = winUid;
        _reqingLoseUserId = loseUid;
        _reqingRobotId = robotUid;
        _reqingFightOverType = fightOverType;
        _reqingRobotBattleResultCount = connectCount;

        ReqPvpRobotBattleResult reqPvpRobotBattleResult = new ReqPvpRobotBattleResult();
        reqPvpRobotBattleResult.RobotUid = robotUid.ToString();
        reqPvpRobotBattleResult.WinUid = winUid.ToString();
        if (_reqingRobotBattleResultCount >= 0) {
            reqPvpRobotBattleResult.ReqFailedCallback = ReqPvpRobotBattleFailedCallback;
        }
        reqPvpRobotBattleResult.HttpRequest();
    }

    /// <summary>
    /// Same attempt counting as the integral retry: the first failure offers Reconnect, and the
    /// second offers only Exit.
    /// </summary>
    private void ReqPvpRobotBattleFailedCallback(int errorResult) {
        _reqingRobotBattleResultCount++;
        if (_reqingRobotBattleResultCount < 2) {
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, HudDialog.FightResultReConnect, new Callback(() => {
                ReqPvpRobotBattleResult(_reqingRobotId, _reqingWinUserId, _reqingLoseUserId, _reqingFightOverType, _reqingRobotBattleResultCount);
            }), new Callback(() => {
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, ignoreLoadPic: true);
            }), "重连", "退出");
        } else {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, HudDialog.FightResultError, new Callback(() => {
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, ignoreLoadPic: true);
            }), null, "退出", "取消");
        }
    }

    public void OnPvpRobotBattleResult(RecWebBase msg) {
        if (msg != null && msg.Result != (int)ResultTypeWeb.STATE_SUCCESS) {
            // -504001 shows the blacklist tip with no retry; other failures go to the retry
            // dialog.
            if (msg.Result == -504001) {
                HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.OneVsOne]);
                return;
            }
            if (_reqingRobotBattleResultCount >= 0) {
                ReqPvpRobotBattleFailedCallback(msg.Result);
            }
            return;
        }

        RecPvpRobotBattleResult recPvpRobotBattleResult = msg as RecPvpRobotBattleResult;

        // A synthesized game-over message sends the robot result through OnGameOver with the
        // stored ids and the server's score changes.
        RecGameOver recGameOver = new RecGameOver();
        recGameOver.WinUserId = _reqingWinUserId;
        recGameOver.LoseUserId = _reqingLoseUserId;
        recGameOver.WinAddScore = recPvpRobotBattleResult.WinAddScore;
        recGameOver.LoseAddScore = recPvpRobotBattleResult.LoseAddScore;
        recGameOver.ResultFlag = (byte)_reqingFightOverType;
        BroadcastMsg.Instance.Broadcast(MSG_TYPE.REC_GAME_OVER.ToString(), (MsgBase)recGameOver);

        // The final round's result is broadcast here, because RecThisKofRoundOverMonitor skips it
        // when the match ends.
        RecThisKofRoundOver recThisKofRoundOver = new RecThisKofRoundOver();
        recThisKofRoundOver.WinUserId = _reqingWinUserId;
        recThisKofRoundOver.ResultFlag = (byte)_reqingFightOverType;
        BroadcastMsg.Instance.Broadcast(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), (MsgBase)recThisKofRoundOver);

        if (recGameOver.WinUserId == ProxyUser.Instance.UserId) {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与机器人战斗胜利");
            TaskManager.Instance.UserStatisticsFight(SystemType.JueDouChang);
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.HuaShanWinCount,
                   ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(SevenDayCeleType.HuaShanWinCount) + 1);

            // Separate counters are raised when all three PVP cards are grade A, or else when all
            // three are grade B.
            if (Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId).Level == (int)CARD_LEVEL.A
                && Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId).Level == (int)CARD_LEVEL.A
                && Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId).Level == (int)CARD_LEVEL.A)
            {
                Singleton<ProxyNewYear>.Instance.AddHuaShan3ACount(1);
            }
            else if (Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId).Level == (int)CARD_LEVEL.B
               && Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId).Level == (int)CARD_LEVEL.B
               && Ex.GetObject(DataManager.CardData, ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId).Level == (int)CARD_LEVEL.B)
            {
                Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.HuaShan3BCount, 1);
            }
            
        } else {
            // Only a normal loss is logged; losses by other end types send no analytics event.
            if (_reqingFightOverType == FightOverType.Normal) CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与机器人战斗正常失败");
        }
    }

	#endregion

}
