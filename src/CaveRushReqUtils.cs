/*
 * Wraps the cave rush server calls in one shared object. Each request is paired with a response
 * handler that AddListener registers with BroadcastMsg under the request's WEB_MSG_TYPE name. A
 * Req method stores its arguments and callbacks in fields, then sends the request with
 * HttpRequest. The matching handler reads those fields back, updates ProxyUser's CaveRushInfo,
 * broadcasts MSG_HUD messages so panels refresh, and then runs the stored callback. Each kind of
 * request has one set of fields, so a second request of the same kind sent before the first reply
 * overwrites the values that reply will use. Several public list fields are read by handlers but
 * never filled here, so they must hold the reply's data before the handler runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using PG;
using Broadcast;

public class CaveRushReqUtils
{
	/// <summary>
	/// Created when the class is first used; every caller reaches this object through Instance.
	/// </summary>
	private static CaveRushReqUtils m_Instance = new CaveRushReqUtils();
	/// <summary>
	/// Both IDs start at -1 and are overwritten by ReqCaveRushChangeBattleListMember even when its
	/// card check fails. OnCaveRushBattleMemberChanged swaps whatever pair was stored last.
	/// </summary>
	private int m_CaveRushBattleMemberOldCardID = -1;
	private int m_CaveRushBattleMemberNewCardID = -1;
	/// <summary>
	/// The last list passed to a change or confirm request. OnCaveRushGotoFight and
	/// OnCaveRushBattleMemberChanged read it back when the reply arrives.
	/// </summary>
	private List<CaveRushXiaKeData> m_BattleList;

	/// <summary>
	/// A private copy of the requested on-battle IDs. When the reply arrives, this same list object
	/// becomes CaveRushInfo.CurBattleXiaKeIDList.
	/// </summary>
	private List<int> m_CurOnBattleXiaKeIDList;
	private System.Action m_OnChangeOnBattleXiaKeCallback;

	public int m_PathIndex;
	/// <summary>
	/// Public and never assigned in this class. OnCaveRushExploreDoor appends it to the explore
	/// list as it stands, so it must hold the explored door's data by then.
	/// </summary>
	public CaveRushExploreSaveInfo m_CaveRushExploreSaveInfo;
	private System.Action<CaveRushExploreSaveInfo> m_ExploreFinishedCallback;
	public System.Action m_OnGotoNextLayerFinishedCallback;

	/// <summary>
	/// Set together with m_ConfigValue by ReqCaveRushChangeHP. This is the signed HP amount,
	/// negative for a bad trigger, and OnCaveRushChangeHP applies it to each current fighter.
	/// </summary>
	private int m_DeltaHP;
	private System.Action m_OnChangeHpFinishedCallback;
	private int m_ConfigValue;

	/// <summary>
	/// The path of the box being opened. OnCaveRushBoxOpened uses it to find the explore entry to
	/// mark as opened.
	/// </summary>
	public int m_OpenBoxPathIndex;
	private System.Action m_OnBoxOpenedFinishedCallback;

	/// <summary>
	/// State for one sweep fight. The private fields are set by ReqCaveRushMopBattle. The public
	/// m_MopBattle, m_CurXiaKeHPPercent, m_CurEnemyHP and m_MopRewardsList are read by
	/// _OnCaveRushMopBattle and are not set here.
	/// </summary>
	private int m_BuyMopCoinNum;
	private int m_CostGold;
	private int m_MopBattlePathIndex;
	private CaveRushEnemyData m_EnemyData;
	private int m_BattleXiaKeID;
	private System.Action m_MopBattleFinishedCallback;
	public List<NewItemStruct> m_MopRewardsList;
	public float m_CurXiaKeHPPercent;
	public long m_CurEnemyHP;
	public MopBattle m_MopBattle;

	private int m_LevelID;

	/// <summary>
	/// The callback and reward list for ReqAddRewardsToPackage. The list is public and must be
	/// filled before _OnReqAddRewardsToPackage adds it to the package and hands it to the callback.
	/// </summary>
	private System.Action<List<NewItemStruct>> m_AddRewardsCallback;
	public List<NewItemStruct> m_AddRewardsList;

	/// <summary>
	/// The items granted when a box opens. OnCaveRushBoxOpened adds each entry to the package, and
	/// entries with a count of zero or less are skipped.
	/// </summary>
	public List<NewItemStruct> m_BoxRewardList = new List<NewItemStruct>();
	/// <summary>
	/// The number of extra resets from the last ReqCaveRushAddResetCount. It starts at 1, and
	/// _OnCaveRushAddResetCount adds it to ResetTimes.
	/// </summary>
	private int addCaveRushCount = 1;
	/// <summary>
	/// Starts at 1.0 and is replaced by each ReqCaveRushGetPackageRewards call before being sent.
	/// </summary>
	private float m_RewardsDiscount = 1.0f;
	private System.Action m_RewardsPanelCloseCallback;

	/// <summary>
	/// Kept apart from the sweep fields, so a save-battle request and a sweep request in flight at
	/// the same time do not overwrite each other's hero, path or HP values.
	/// </summary>
	private int m_BattleXiaKeID2; 
	private int m_BattlePathIndex;
	private float m_BattleCurXiaKeHPPercent;
	private long m_BattleCurEnemyHP;

	/// <summary>
	/// m_FloorID selects the floor config row, and m_FloorRewardList is added to the package and
	/// the awards panel when _OnCaveRushFloorReward runs.
	/// </summary>
	private System.Action m_FloorBoxCallback;
	private int m_FloorID;
	public List<NewItemStruct> messBattleExtraReward;
	public List<NewItemStruct> m_FloorRewardList = new List<NewItemStruct>();

	public CaveRushReqUtils()
	{
	}

	public static CaveRushReqUtils Instance
	{
		get { return m_Instance; }
	}

	/// <summary>
	/// Handlers only receive server replies while they are registered here. ReleaseListener removes
	/// exactly the same type-to-handler pairs, so add any new pair to both methods.
	/// </summary>
	public void AddListener()
	{
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_BATTLE_MEMBER.ToString(), OnCaveRushBattleMemberChanged);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CONFIRM_BATTLE_MEMBER.ToString(), OnCaveRushGotoFight);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_ON_BATTLE_MEMBER.ToString(), OnCurBattleXiaKeChanged);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_RESET.ToString(), OnCaveRushReset);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_EXPLORE_DOOR.ToString(), OnCaveRushExploreDoor);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_GO_TO_NEXT_LAYER.ToString(), OnCaveRushGotoNextLayer);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_HP.ToString(), OnCaveRushChangeHP);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_OPEN_BOX.ToString(), OnCaveRushBoxOpened);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_SELECT_LEVEL.ToString(), OnCaveRushSelectLevel);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_PACKAGE_REWARDS.ToString(), _OnCaveRushGetPackageRewards);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_MOP_BATTLE.ToString(), _OnCaveRushMopBattle);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_USE_MOP_COIN.ToString(), _OnCaveRushUseMopCoin);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_SAVE_BATTLE_INFO.ToString(), _OnCaveRushSaveLevelBattleInfo);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_RESET_COUNT.ToString(), _OnCaveRushAddResetCount);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_REWARDS.ToString(), _OnReqAddRewardsToPackage);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_FLOOR_REWARD.ToString(), _OnCaveRushFloorReward);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_UPDATE_BATTLE_LIST.ToString(), _OnCaveRushUpdateBattleList);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CONVERT_TO_HP_PERCENT.ToString(), _OnConvertToHPPercent);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD.ToString(), _OnGetMessBattleExtraReward);
	}

	public void ReleaseListener()
	{
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_BATTLE_MEMBER.ToString(), OnCaveRushBattleMemberChanged);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CONFIRM_BATTLE_MEMBER.ToString(), OnCaveRushGotoFight);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_ON_BATTLE_MEMBER.ToString(), OnCurBattleXiaKeChanged);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_RESET.ToString(), OnCaveRushReset);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_EXPLORE_DOOR.ToString(), OnCaveRushExploreDoor);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_GO_TO_NEXT_LAYER.ToString(), OnCaveRushGotoNextLayer);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_HP.ToString(), OnCaveRushChangeHP);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_OPEN_BOX.ToString(), OnCaveRushBoxOpened);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_SELECT_LEVEL.ToString(), OnCaveRushSelectLevel);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_PACKAGE_REWARDS.ToString(), _OnCaveRushGetPackageRewards);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_MOP_BATTLE.ToString(), _OnCaveRushMopBattle);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_USE_MOP_COIN.ToString(), _OnCaveRushUseMopCoin);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_SAVE_BATTLE_INFO.ToString(), _OnCaveRushSaveLevelBattleInfo);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_RESET_COUNT.ToString(), _OnCaveRushAddResetCount);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_REWARDS.ToString(), _OnReqAddRewardsToPackage);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_FLOOR_REWARD.ToString(), _OnCaveRushFloorReward);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_UPDATE_BATTLE_LIST.ToString(), _OnCaveRushUpdateBattleList);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_CONVERT_TO_HP_PERCENT.ToString(), _OnConvertToHPPercent);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD.ToString(), _OnGetMessBattleExtraReward);
	}

	/// <summary>
	/// Both card IDs must be among the user's Cards. If either is missing, an error is logged and
	/// no request is sent, but the fields above have already been overwritten.
	/// </summary>
	public void ReqCaveRushChangeBattleListMember(int oldCardID, int newCardID, List<CaveRushXiaKeData> battleList)
	{
		m_CaveRushBattleMemberOldCardID = oldCardID;
		m_CaveRushBattleMemberNewCardID = newCardID;
		m_BattleList = battleList;
		Dictionary<int, EncryptInt> cards = ProxyUser.Instance.RecLogin.UserInfo.Cards;
		if (!cards.ContainsKey(oldCardID) || !cards.ContainsKey(newCardID))
		{
			PGDebug.LogError("没有找到对应的侠客");
			return;
		}

		ReqCaveRushChangeBattleMember request = new ReqCaveRushChangeBattleMember();
		request.oldCardID = oldCardID;
		request.newCardID = newCardID;
		request.battleList = battleList;
		request.HttpRequest();
	}

	/// <summary>
	/// The only handler here that checks the reply: a null reply or a nonzero Result leaves saved
	/// data untouched. On success it saves the stored list in save form, then swaps the old and new
	/// card IDs in that saved list.
	/// </summary>
	public void OnCaveRushBattleMemberChanged(RecWebBase msg)
	{
		if (msg == null || msg.Result != 0)
		{
			return;
		}

		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList = CaveRushUtils.ConvertXiaKeDataToSaveInfoList(m_BattleList);
		CaveRushUtils.ChangeBattleList(m_CaveRushBattleMemberOldCardID, m_CaveRushBattleMemberNewCardID, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList);
		
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CHANGE_BATTLE_MEMBER.ToString());
	}

	/// <summary>
	/// Sends the list unchanged. The reply handler OnCaveRushGotoFight needs m_BattleList to be
	/// non-empty.
	/// </summary>
	public void ReqCaveRushComfirmBattleMember(List<CaveRushXiaKeData> battleList)
	{
		m_BattleList = battleList;
		ReqCaveRushConfirmBattleMember request = new ReqCaveRushConfirmBattleMember();
		request.battleList = m_BattleList;
		request.HttpRequest();
	}

	/// <summary>
	/// Marks the list as confirmed and leaves exactly one current fighter: the first card of the
	/// stored battle list. The ID list is created if it is null, and cleared otherwise.
	/// </summary>
	public void OnCaveRushGotoFight(RecWebBase msg)
	{
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleListConfirmed = true;
		if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList == null)
		{
			ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList = new List<int>();
		}
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList.Clear();
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList.Add(m_BattleList[0].m_CardInfo.CardId);
	}

	/// <summary>
	/// Every ID is checked against the user's Cards before anything is stored. An unknown ID logs
	/// an error and returns, and then only the callback field has changed.
	/// </summary>
	public void ReqCaveRushChangeOnBattleXiaKe(List<int> newOnBattleXiaKeIDList, System.Action onChangeXiaKeFinishedCallback = null)
	{
		m_OnChangeOnBattleXiaKeCallback = onChangeXiaKeFinishedCallback;
		for (int i = 0, iCnt = newOnBattleXiaKeIDList.Count; i < iCnt; i++)
		{
			int iID = newOnBattleXiaKeIDList[i];
			if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(iID))
			{
				PGDebug.LogError(string.Format("没有ID为{0}的侠客", iID.ToString()));
				return;
			}
		}

		// The requested IDs are copied, so the caller can change its own list afterwards without
		// changing what is sent.
		if (m_CurOnBattleXiaKeIDList == null)
		{
			m_CurOnBattleXiaKeIDList = new List<int>();
		}

		m_CurOnBattleXiaKeIDList.Clear();
		for (int i = 0, iCnt = newOnBattleXiaKeIDList.Count; i < iCnt; i++)
		{
			m_CurOnBattleXiaKeIDList.Add(newOnBattleXiaKeIDList[i]);
		}

		ReqCaveRushChangeOnBattleXiaKe request = new ReqCaveRushChangeOnBattleXiaKe();
		request.onBattleXiaKeIDList = m_CurOnBattleXiaKeIDList;
		request.HttpRequest();
	}

	/// <summary>
	/// After this assignment, CaveRushInfo and this class share one list object. A later
	/// ReqCaveRushChangeOnBattleXiaKe clears and refills it, which changes CurBattleXiaKeIDList as
	/// soon as that request is sent.
	/// </summary>
	public void OnCurBattleXiaKeChanged(RecWebBase msg)
	{
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList = m_CurOnBattleXiaKeIDList;
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CHANGE_CUR_BATTLE_XIAKE.ToString());

		if (m_OnChangeOnBattleXiaKeCallback != null)
		{
			m_OnChangeOnBattleXiaKeCallback();
		}
	}

	/// <summary>
	/// The two callbacks are combined into one delegate, so on success successCallback runs first
	/// and then _collectCallback. The added count is also kept for _OnCaveRushAddResetCount.
	/// </summary>
	public void ReqCaveRushAddResetCount(Callback _collectCallback,int costGold, int addCount,Callback successCallback, System.Action<int> failedCallback)
	{
		addCaveRushCount = addCount;
		ReqCaveRushAddResetCount request = new ReqCaveRushAddResetCount();
		request.costGold = costGold;
		request.addCount = addCount;
		request.ReqSuccessCallback = successCallback + _collectCallback;
		request.ReqFailedCallback = failedCallback;
		request.HttpRequest();
	}

	/// <summary>
	/// Adds the count from the most recent ReqCaveRushAddResetCount. For example, if ResetTimes is
	/// 2 and addCount was 3, ResetTimes becomes 5.
	/// </summary>
	private void _OnCaveRushAddResetCount(RecWebBase msg)
	{
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes += addCaveRushCount;
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_REFRESH_RESET_TIMES.ToString());
	}

	public void ReqCaveRushReset()
	{
		ReqCaveRushReset request = new ReqCaveRushReset();
		request.HttpRequest();
	}

	/// <summary>
	/// All reset work is done by CaveRushUtils on the saved CaveRushInfo.
	/// </summary>
	public void OnCaveRushReset(RecWebBase msg)
	{
		CaveRushUtils.CaveRushResetSaveData(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
	}

	/// <summary>
	/// The path index and callback are stored before any check, so an earlier call's callback is
	/// replaced even when this call sends nothing.
	/// </summary>
	public void ReqCaveRushExploreDoor(int pathIndex, System.Action<CaveRushExploreSaveInfo> finishedCallback = null)
	{
		m_PathIndex = pathIndex;
		m_ExploreFinishedCallback = finishedCallback;
		// If the list is not confirmed, the HUD gets an action that repeats this same call with
		// the same arguments, so exploring can continue once the member list panel has run it.
		if (!ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleListConfirmed)
		{
			BroadcastMsg.Instance.Broadcast<System.Action>(MSG_HUD.CAVE_RUSH_OPEN_CHANGE_BATTLE_MEMBER_LIST.ToString(),
				() => {this.ReqCaveRushExploreDoor(pathIndex, finishedCallback);}
				 );
			return;
		}

		// Zero living heroes means nobody can fight.
		int iAliveCount = CaveRushUtils.GetAliveXiaKeSaveInfoList().Count;
		if (iAliveCount == 0)
		{
			HudTips.Instance.PlayTip("没有可以出战的侠客");
			return;
		}

		// A current fighter who has died blocks exploring and opens the panel for choosing a new
		// fighter, except during a sweep.
		if (!Singleton<CaveRushMopUtils>.Instance.IsMopping && CaveRushUtils.CheckAnyCurrentXiaKeDead())
		{
			BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_OPEN_CHANGE_CURRENT_BATTLE_XIAKE.ToString());
			return;
		}

		// A missing list is created and stored back on CaveRushInfo, so OnCaveRushExploreDoor can
		// append to it.
		List<CaveRushExploreSaveInfo> exploreDataList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList;
		if (exploreDataList == null)
		{
			ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList = new List<CaveRushExploreSaveInfo>();
			exploreDataList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList;
		}

		// Each path can be explored once. A saved entry with the same PathIndex stops the request,
		// and the logged number is PathIndex + 1, so path 0 shows as 1.
		for (int i = 0, iCnt = exploreDataList.Count; i < iCnt; i++)
		{
			if (exploreDataList[i].PathIndex == pathIndex)
			{
				PGDebug.LogError(string.Format("洞窟{0}已经探索过了", pathIndex + 1));
				return;
			}
		}

		ReqCaveRushExploreDoor request = new ReqCaveRushExploreDoor();
		request.pathIndex = pathIndex;
		request.HttpRequest();
	}

	/// <summary>
	/// Saves the public m_CaveRushExploreSaveInfo, tells the HUD, and then passes that same object
	/// to the stored callback.
	/// </summary>
	public void OnCaveRushExploreDoor(RecWebBase msg)
	{
		// 存储数据
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList.Add(m_CaveRushExploreSaveInfo);

		// 通知HUD结束上个事件，打开当前事件
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_EXPLORE_DOOR.ToString());

		if (m_ExploreFinishedCallback != null)
		{
			m_ExploreFinishedCallback(m_CaveRushExploreSaveInfo);
		}
	}

	/// <summary>
	/// Stops without sending once the next layer would pass the number of rows in CaveRushData. For
	/// example, with 30 rows and CurrentLayer 30, the next layer is 31 and nothing is sent.
	/// </summary>
	public void ReqCaveRushGotoNextLayer(System.Action onGotoNextLayerFinishedCallback = null)
	{
		m_OnGotoNextLayerFinishedCallback = onGotoNextLayerFinishedCallback;
		int iNextLayer = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer + 1;
		if (iNextLayer > DataManager.CaveRushData.Count)
		{
			PGDebug.Log(string.Format("洞窟探索最多{0}层", DataManager.CaveRushData.Count));
			return;
		}

		ReqCaveRushGotoNextLayer request = new ReqCaveRushGotoNextLayer();
		request.HttpRequest();
	}

	/// <summary>
	/// Order matters: the layer advances first, so the preload, the floor UI and the highest-layer
	/// upload all see the new CurrentLayer. The guide broadcast is sent only the first time, since
	/// SetHasGuideToNextLayer marks it as done.
	/// </summary>
	public void OnCaveRushGotoNextLayer(RecWebBase msg)
	{
		CaveRushUtils.GoToNextLayer(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		CaveRushUtils.CaveRushPreLoad(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_UPDATE_FLOOR_UI.ToString());
		BroadcastMsg.Instance.Broadcast<bool>(MSG_HUD.CAVE_RUSH_MASK_ON_GOTO_NEXT_LAYER.ToString(), true);
		if (!CaveRushUtils.m_HasGuideToNextLayer)
		{
			CaveRushUtils.SetHasGuideToNextLayer();
			//第一次前往下一层进入指引
			BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), int.MinValue);
		}
		//上传最高层数
        Singleton<ProxyFriend>.Instance.ReqUpLoadCaveRush();
		// The pass count grows by the multiple that GetMultipleByTimes returns for m_CostCount,
		// and the statistic grows by 1.
		Singleton<ProxyNewYear>.Instance.AddCaveRushPassCount(CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount));
		ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.CaveRushPassCount, 1, 0);
		// Reaching the level's last layer adds the same pass count and statistic a second time, so
		// that step counts twice.
		if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer == CaveRushUtils.m_CurLevelMaxLayer)
		{
			Singleton<ProxyNewYear>.Instance.AddCaveRushPassCount(CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount));
			ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.CaveRushPassCount, 1, 0);
		}
	}

	/// <summary>
	/// The HP change is a percentage of the first current fighter's max HP. For example, with a max
	/// HP of 2000 and a config value of 15, RoundToInt(2000 * 15 * 0.01) gives 300, and a
	/// TriggerBad item turns it into -300.
	/// </summary>
	public void ReqCaveRushChangeHP(CaveRushExploreSaveInfo saveInfo, System.Action onChangeHPFinishedCallback = null)
	{
		int iConfigValue = CaveRushUtils.GetItemConfigValue(saveInfo);
		int iDeltaHP = Mathf.RoundToInt(CaveRushUtils.GetMaxHPByID(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0]) * iConfigValue * 0.01f);

		if (saveInfo.ExploreItemType == (int) CaveRushExploreType.TriggerBad)
		{
			iDeltaHP *= -1;
		}
		m_ConfigValue = iConfigValue;
		m_DeltaHP = iDeltaHP;
		m_OnChangeHpFinishedCallback = onChangeHPFinishedCallback;

		ReqCaveRushChangeHP request = new ReqCaveRushChangeHP();
		request.deltaHP = iDeltaHP;
		request.HttpRequest();
	}

	/// <summary>
	/// The same absolute amount is applied to each current fighter, converted into that fighter's
	/// own HP fraction.
	/// </summary>
	public void OnCaveRushChangeHP(RecWebBase msg)
	{
		List<CaveRushXiaKeSaveInfo> curBattleFightXiaKeSaveInfoList = CaveRushUtils.GetCurOnBattleFightXiaKeSaveInfoList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		for (int i = 0, iCnt = curBattleFightXiaKeSaveInfoList.Count; i < iCnt; i++)
		{
			int iXiaKeMaxHP = CaveRushUtils.GetMaxHPByID(curBattleFightXiaKeSaveInfoList[i].ID);
			CaveRushXiaKeSaveInfo tmpInfo = curBattleFightXiaKeSaveInfoList[i];
			// Multiplying by 1.0f avoids integer division, and the result is clamped to 0 to 1.
			// For example, 0.5 + (-300 / 2000) gives 0.35, and with a max HP of 1000, 0.2 - 0.3
			// clamps to 0.
			tmpInfo.CurHPPercent = Mathf.Clamp(tmpInfo.CurHPPercent + m_DeltaHP * 1.0f / iXiaKeMaxHP, 0, 1);

			// At zero HP the tip names the fallen hero. If GetNextMopXiaKe returns a nonzero ID,
			// the tip also names that hero as the next to go on.
			if (CaveRushUtils.IsFloatValueLessEqual(tmpInfo.CurHPPercent, 0))
			{
				int iDeadXiaKeID = tmpInfo.ID;
				int iMopXiaKeID = Singleton<CaveRushMopUtils>.Instance.GetNextMopXiaKe();
				string strDeadXiaKeName = Common.GetNameByIp(iDeadXiaKeID);
				string strTip = string.Format("[A12828]{0}[-]阵亡", strDeadXiaKeName);
				if (iMopXiaKeID != 0)
				{
					string strMopXiaKeName = Common.GetNameByIp(iMopXiaKeID);
					strTip = string.Format(strTip + ",[A12828]{0}[-]上阵", strMopXiaKeName);
				}
				HudTips.Instance.PlayTip(strTip);
			}
			else
			{
				// A delta of zero or less uses the red decrease text. The percentage shown is
				// m_ConfigValue, not the computed HP amount.
				string strChangeHPType = m_DeltaHP > 0 ? "增加[00ff00]" : "减少[A12828]";
				string strName = Common.GetNameByIp(tmpInfo.ID);
				HudTips.Instance.PlayTip(string.Format("[A12828]{0}[-]{1}{2}%[-]血量", strName, strChangeHPType, m_ConfigValue));
			}
		}

		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CHANGE_HP.ToString());

		if (m_OnChangeHpFinishedCallback != null)
		{
			m_OnChangeHpFinishedCallback();
		}
	}

	/// <summary>
	/// The path and callback are kept for OnCaveRushBoxOpened, which runs after the server replies.
	/// </summary>
	public void ReqCaveRushOpenBox(int pathIndex, System.Action onBoxOpenedFinishedCallback = null)
	{
		m_OpenBoxPathIndex = pathIndex;
		m_OnBoxOpenedFinishedCallback = onBoxOpenedFinishedCallback;

		ReqCaveRushOpenBox request = new ReqCaveRushOpenBox();
		request.pathIndex = pathIndex;
		request.HttpRequest();
	}

	/// <summary>
	/// If no explore entry matches the path, the box is not marked as opened, but the rewards are
	/// still added and the callback still runs.
	/// </summary>
	public void OnCaveRushBoxOpened(RecWebBase msg)
	{
		CaveRushExploreSaveInfo info = CaveRushUtils.GetExploreInfoByPathIndex(m_OpenBoxPathIndex, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		if (info != null)
		{
			info.Opened = true;
		}

		AddToPackageByRewardsID(m_BoxRewardList, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);

        AudioManager.PlaySound(AudioManager.GetItemPath, 0.1f);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_OPEN_BOX.ToString());

		if (m_OnBoxOpenedFinishedCallback != null)
		{
			m_OnBoxOpenedFinishedCallback();
		}
	}

	/// <summary>
	/// Gold is checked on the client before the exchange, which pays costGold of item 1 for
	/// buyCount of item 16. The HUD refresh runs as the exchange callback.
	/// </summary>
	public void ReqCaveRushBuyMopCoin(int buyCount, int costGold)
	{
		if (costGold > ProxyUser.Instance.RecLogin.UserInfo.Gold)
		{
			HudTips.Instance.PlayTip("没有足够的金砖");
			return;
		}
		m_BuyMopCoinNum = buyCount;
		m_CostGold = costGold;
		Dictionary<int, int> dicGetItems = new Dictionary<int, int>();
		Dictionary<int, int> dicPayItems = new Dictionary<int, int>();
		dicGetItems.Add(16, buyCount);
		dicPayItems.Add(1, costGold);
		ProxyUser.Instance.ExChangeItemTip = "购买密洞扫荡券";
		ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.剑冢扫荡券, SourceUseChineseType.剑冢扫荡券,
			dicPayItems, dicGetItems, 1, false, new Callback(OnCaveRushBuyMopCoin));
	}

	public void OnCaveRushBuyMopCoin()
	{
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_REFRESH_MOP_COIN.ToString());
	}

	/// <summary>
	/// A path index of -1 means the boss: its config data is used with the saved CurBossHP. Any
	/// other index must have a saved explore entry, whose CurHP is copied in.
	/// </summary>
	public void ReqCaveRushMopBattle(int pathIndex, int battleXiaKeID, System.Action mopBattleFinishedCallback = null)
	{
		CaveRushEnemyData enemyData = null;
		if (pathIndex == -1)
		{
			enemyData = CaveRushUtils.GetBossConfigBattleInfo(-1);
			enemyData.CurHP = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP;
		}
		else
		{
			CaveRushExploreSaveInfo saveInfo = CaveRushUtils.GetExploreInfoByPathIndex(pathIndex, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
			enemyData = CaveRushUtils.ConvertExploreSaveInfoToEnemyData(saveInfo);
			enemyData.CurHP = saveInfo.CurHP;
		}
		m_MopBattlePathIndex = pathIndex;
		m_EnemyData = enemyData;
		m_BattleXiaKeID = battleXiaKeID;
		m_MopBattleFinishedCallback = mopBattleFinishedCallback;

		ReqCaveRushMopBattle request = new ReqCaveRushMopBattle();
		request.pathIndex = m_MopBattlePathIndex;
		request.enemyData = m_EnemyData;
		request.battleXiaKeID = m_BattleXiaKeID;
		request.HttpRequest();
	}

	/// <summary>
	/// The sweep UI gets the public m_MopBattle first. The saved hero HP, enemy HP and sweep
	/// rewards are then applied before the stored callback runs.
	/// </summary>
	public void _OnCaveRushMopBattle(RecWebBase msg)
	{
		BroadcastMsg.Instance.Broadcast<MopBattle>(MSG_HUD.CAVE_RUSH_SHOW_MOP_BATTLE_UI.ToString(), m_MopBattle);
		UpdateMopSaveInfo(m_MopBattlePathIndex, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo, 
			m_CurXiaKeHPPercent, m_CurEnemyHP, m_MopBattle.levelID, m_MopRewardsList);

		if (m_MopBattleFinishedCallback != null)
		{
			m_MopBattleFinishedCallback();
		}
	}

	/// <summary>
	/// The hero is looked up by m_BattleXiaKeID, not by a parameter. If that hero is not in the
	/// saved battle list, nothing is written, including the rewards.
	/// </summary>
	public void UpdateMopSaveInfo(int pathIndex, CaveRushInfo caveRushInfo, float xiaKeHPPercent, long enemyHP, int levelID, List<NewItemStruct> mopRewardsList)
	{
		CaveRushXiaKeSaveInfo info = CaveRushUtils.GetXiaKeSaveInfoByID(m_BattleXiaKeID, caveRushInfo);
		if (info != null)
		{
			info.CurHPPercent = xiaKeHPPercent;
			if (pathIndex == -1)
			{
				caveRushInfo.CurBossHP = enemyHP;
			}
			else
			{
				CaveRushExploreSaveInfo saveInfo = CaveRushUtils.GetExploreInfoByPathIndex(pathIndex, caveRushInfo);
				if (saveInfo != null)
				{
					saveInfo.CurHP = enemyHP;
				}
			}

			if (mopRewardsList != null)
			{
				AddToPackageByItemsList(mopRewardsList, caveRushInfo);
			}
		}
	}

	public void ReqCaveRushSelectLevel(int caveRushLevelID)
	{
		m_LevelID = caveRushLevelID;
		ReqCaveRushSelectLevel request = new ReqCaveRushSelectLevel();
		request.levelID = m_LevelID;
		request.HttpRequest();
	}

	/// <summary>
	/// SetCurrentLayer must run before ConfirmBattleList, because it resets the save info and boss
	/// HP that a fresh run starts from. The select panel is then swapped for the main cave rush
	/// panel.
	/// </summary>
	public void OnCaveRushSelectLevel(RecWebBase msg)
	{
		SetCurrentLayer(m_LevelID, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		ConfirmBattleList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		HudManager.Instance.CloseHud(HudType.HudCaveRushSelect, false, null);
		HudManager.Instance.OpenHudAsync(HudType.HudCaveRush);
		CollectInfoManager.OnBegin("剑冢探索难度: " + m_LevelID);
	}

	/// <summary>
	/// Replaces the battle list with the default list, and makes its first hero the only current
	/// fighter. An empty default list would fail at index 0.
	/// </summary>
	public void ConfirmBattleList(CaveRushInfo caveRushInfo)
	{
		caveRushInfo.BattleListConfirmed = true;

		List<CaveRushXiaKeData> battleList = CaveRushUtils.GetDefaultBattleList();
		caveRushInfo.BattleList = CaveRushUtils.ConvertXiaKeDataToSaveInfoList(battleList);

		caveRushInfo.CurBattleXiaKeIDList = new List<int>();
		caveRushInfo.CurBattleXiaKeIDList.Add(battleList[0].m_CardInfo.CardId);
	}

	/// <summary>
	/// The layer comes from m_LevelID, set by ReqCaveRushSelectLevel, and is left unchanged if no
	/// config row exists. ResetTimes drops by m_CostCount, and boss HP is then set for the
	/// resulting layer.
	/// </summary>
	public void SetCurrentLayer(int levelID, CaveRushInfo caveRushInfo)
	{
		CaveRushLevelData curLevelData = DataManager.CaveRushLevelData.GetObject(m_LevelID);
		if (curLevelData != null)
		{
			caveRushInfo.CurrentLayer = curLevelData.BeginLayerID;
		}

		caveRushInfo.ResetTimes -= ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount;

		CaveRushUtils.ResetCaveRushSaveInfo(caveRushInfo);

		CaveRushUtils.InitBossHP(caveRushInfo.CurrentLayer, caveRushInfo);
	}

	/// <summary>
	/// Each entry goes through _AddToPackage, so counts for a repeated ID add up, and counts of
	/// zero or less are skipped.
	/// </summary>
	public void AddToPackageByRewardsID(List<NewItemStruct> itemList, CaveRushInfo caveRushInfo)
	{
		for (int i = 0, iCnt = itemList.Count; i < iCnt; i++)
		{
			NewItemStruct item = itemList[i];
			_AddToPackage(item.id, item.num, caveRushInfo);
		}
	}

	/// <summary>
	/// The fixed rewards come from the level's RewardItems string, split on '|' and ';'. Each drop
	/// row adds item x with count y when RandomUtil.Range, given z and w, returns true, so the
	/// result can differ between calls.
	/// </summary>
	public List<NewItemStruct> GetLevelRewardItemList(int levelID)
	{
		List<NewItemStruct> itemList = new List<NewItemStruct>();
		NewLevelData levelData = DataManager.NewLevelData.GetObject(levelID);
		string levelRewards = levelData.RewardItems;
		NewItemStruct[] itemArray = Singleton<SplitUtils>.Instance.ParseToNewItemStructArr(levelRewards, '|', ';');
		itemList.AddRange(itemArray);
		List<Vector4> levelDropItems = Common.GetLevelDropItems(levelID);
		for (int i = 0; i < levelDropItems.Count; i++)
		{
			if (RandomUtil.Range(RandomSystemType.Level, levelDropItems[i].z, levelDropItems[i].w))
			{
				NewItemStruct newItem = new NewItemStruct((int) levelDropItems[i].x, (int)levelDropItems[i].y);
				itemList.Add(newItem);
			}
		}
		return itemList;
	}

	public void AddToPackageByItemsDic(Dictionary<int, int> itemsDic, CaveRushInfo caveRushInfo)
	{
		foreach (var info in itemsDic)
		{
			_AddToPackage(info.Key, info.Value, caveRushInfo);
		}
	}

	public void AddToPackageByItemsList(List<NewItemStruct> itemsList, CaveRushInfo caveRushInfo)
	{
		for (int i = 0, iCnt = itemsList.Count; i < iCnt; i++)
		{
			NewItemStruct info = itemsList[i];
			_AddToPackage(info.id, info.num, caveRushInfo);
		}
	}

	/// <summary>
	/// Returns false and changes nothing for a count of zero or less. Otherwise it adds to an
	/// existing entry or creates one. For example, a package holding {5: 2} plus (5, 3) becomes {5:
	/// 5}.
	/// </summary>
	private bool _AddToPackage(int id, int num, CaveRushInfo caveRushInfo)
	{
		if (num <= 0)
		{
			return false;
		}
		if (caveRushInfo.PackageDic.ContainsKey(id))
		{
			caveRushInfo.PackageDic[id] += num;
		}
		else
		{
			caveRushInfo.PackageDic.Add(id, num);
		}
		return true;
	}

	public void ReqAddRewardsToPackage(int layerID, System.Action<List<NewItemStruct>> successCallback = null)
	{
		m_AddRewardsCallback = successCallback;
		ReqCaveRushAddRewards req = new ReqCaveRushAddRewards();
		req.layerID = layerID;
		req.HttpRequest();
	}

	/// <summary>
	/// The public m_AddRewardsList must already hold the reply's items. They are added to the
	/// package before the callback receives the same list.
	/// </summary>
	private void _OnReqAddRewardsToPackage(RecWebBase msg)
	{
		AddToPackageByItemsList(m_AddRewardsList, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		if (m_AddRewardsCallback != null)
		{
			m_AddRewardsCallback(m_AddRewardsList);
		}
	}

	public void ReqCaveRushGetPackageRewards(float discount, System.Action closeCallback = null)
	{
		m_RewardsPanelCloseCallback = closeCallback;
		m_RewardsDiscount = discount;
		ReqCaveRushGetPackageRewards req = new ReqCaveRushGetPackageRewards();
		req.discount = m_RewardsDiscount;
		req.HttpRequest();
	}

	/// <summary>
	/// The package is broadcast before it is cleared, so listeners see its contents. Clearing the
	/// same dictionary afterwards empties what they were given.
	/// </summary>
	private void _OnCaveRushGetPackageRewards(RecWebBase msg)
	{
		BroadcastMsg.Instance.Broadcast<Dictionary<int, int>>(MSG_HUD.CAVE_RUSH_BEFORE_CLEAR_PACKAGE.ToString(), ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.PackageDic);
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.PackageDic.Clear();
        CollectInfoManager.OnCompleted("剑冢探索难度: " + m_LevelID);
    }

	/// <summary>
	/// With no sweep coins left, it opens the quick-buy panel, turns sweeping off and returns false
	/// without sending. True means only that the request was sent.
	/// </summary>
	public bool ReqCaveRushUseMopCoin()
	{
        if(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum <= 0)
        {
			HudTips.Instance.PlayTip("扫荡券不足");
            HudFastBuyPanel tmpIHud = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
            tmpIHud.SetData(16, SourceGetChineseType.剑冢, SourceUseChineseType.剑冢扫荡券, 10, "购买扫荡券", null, 1,
                                        SystemType.CaveRush, 1);
            Singleton<CaveRushMopUtils>.Instance.IsMopping = false;
            return false;
        }
        ReqCaveRushUseMopCoin request = new ReqCaveRushUseMopCoin();
		request.HttpRequest();
        return true;
	}

	private void _OnCaveRushUseMopCoin(RecWebBase msg)
	{	
        UseCaveRushMopCoin(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_REFRESH_MOP_COIN.ToString());
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.CaveRushMopCoin_Use, string.Empty, string.Empty);
    }

	/// <summary>
	/// Decrements first, then clamps. A count of 0 becomes -1, which logs an error and is reset to
	/// 0.
	/// </summary>
	public void UseCaveRushMopCoin(CaveRushInfo caveRushInfo)
	{
		caveRushInfo.MopCoinNum--;
		if (caveRushInfo.MopCoinNum < 0)
		{
			PGDebug.LogError("剑冢扫荡券消耗逻辑出错");
			caveRushInfo.MopCoinNum = 0;
		}
	}

	/// <summary>
	/// Stores its own copies for _OnCaveRushSaveLevelBattleInfo, separate from the sweep fields.
	/// </summary>
	public void ReqCaveRushSaveLevelBattleInfo(int battleXiaKeID, int pathIndex, float xiaKeHPPercent, long curEnemyHP)
	{
		m_BattleXiaKeID2 = battleXiaKeID;
		m_BattlePathIndex = pathIndex;
		m_BattleCurXiaKeHPPercent = xiaKeHPPercent;
		m_BattleCurEnemyHP = curEnemyHP;

		ReqCaveRushSaveLevelBattleInfo req = new ReqCaveRushSaveLevelBattleInfo();
		req.battleXiaKeID = battleXiaKeID;
		req.pathIndex = pathIndex;
		req.curXiaKeHPPercent = xiaKeHPPercent;
		req.curEnemyHP = curEnemyHP;
		req.HttpRequest();
	}

	private void _OnCaveRushSaveLevelBattleInfo(RecWebBase msg)
	{
		SaveCaveRushBattleInfo(m_BattleXiaKeID2, m_BattlePathIndex, m_BattleCurXiaKeHPPercent, m_BattleCurEnemyHP, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
	}

	/// <summary>
	/// The hero must be in the saved battle list; if not, an error is logged and nothing changes.
	/// </summary>
	public void SaveCaveRushBattleInfo(int battleXiaKeID, int pathIndex, float curXiaKeHPPercent, long curEnemyHP, CaveRushInfo caveRushInfo)
	{
		CaveRushXiaKeSaveInfo xiaKeInfo = CaveRushUtils.GetXiaKeSaveInfoByID(battleXiaKeID, caveRushInfo);
		if (xiaKeInfo == null)
		{
			PGDebug.LogError(string.Format("ID为{0}的侠客没有出战，请检查逻辑", battleXiaKeID));
			return;
		}
		xiaKeInfo.CurHPPercent = curXiaKeHPPercent;

		// An enemy HP of int.MinValue means the hero's HP is saved but enemy HP is left alone.
		// Otherwise path -1 writes the boss HP, and any other path writes that explore entry,
		// which must exist.
		if (curEnemyHP != int.MinValue)
		{
			if (pathIndex == -1)
			{
				caveRushInfo.CurBossHP = curEnemyHP;
			}
			else
			{
				CaveRushExploreSaveInfo exploreInfo = CaveRushUtils.GetExploreInfoByPathIndex(pathIndex, caveRushInfo);
				if (exploreInfo == null)
				{
					PGDebug.LogError(string.Format("并没有pathindex为{0}的存储数据，请检查逻辑", pathIndex));
					return;
				}
				exploreInfo.CurHP = curEnemyHP;
			}
		}
	}

	public void ReqCaveRushFloorReward(int floorID, System.Action closeCallback = null)
	{
		m_FloorID = floorID;
		m_FloorBoxCallback = closeCallback;
		ReqCaveRushFloorReward req = new ReqCaveRushFloorReward();
		req.floorID = floorID;
		req.HttpRequest();
	}

	/// <summary>
	/// HasGotRewardFloor is set to the floor row's MinFloor. A missing row for m_FloorID would fail
	/// here before any reward is added.
	/// </summary>
	private void _OnCaveRushFloorReward(RecWebBase msg)
	{
		CaveFloorRewardsData curFloorData = DataManager.CaveFloorData.GetObject(m_FloorID);
		ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.HasGotRewardFloor = curFloorData.MinFloor;
		Instance.AddToPackageByRewardsID(m_FloorRewardList, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);

		HudAwardsPanel hud = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
		if (hud == null)
		{
			hud = HudManager.Instance.OpenHud(HudType.HudAwardsPanel) as HudAwardsPanel;
		}
		// The callback only runs when the awards panel could be found or opened. The floor-reward
		// broadcast is sent in either case.
		if (hud != null)
		{
			hud.AddItems(m_FloorRewardList);
			if (m_FloorBoxCallback != null)
			{
				m_FloorBoxCallback();
			}
		}

		BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_FLOOR_REWARD.ToString());
	}

	public void ReqCaveRushUpdateBattleList()
	{
		ReqCaveRushUpdateBattleList req = new ReqCaveRushUpdateBattleList();
		req.HttpRequest();
	}

	private void _OnCaveRushUpdateBattleList(RecWebBase msg)
	{
		UpdateBattleList(ProxyUser.Instance.RecLogin.UserInfo);
	}

	/// <summary>
	/// Appends a save entry for every owned card that is not yet in the battle list. BattleList
	/// must hold each ID only once, because a repeated ID makes Dictionary.Add throw.
	/// </summary>
	public void UpdateBattleList(UserInfo userInfo)
	{
		Dictionary<int, EncryptInt> dicCards = userInfo.Cards;
		Dictionary<int, CaveRushXiaKeSaveInfo> dicBattleList = new Dictionary<int, CaveRushXiaKeSaveInfo>();
		for (int i = 0, iCnt = userInfo.CaveRushInfo.BattleList.Count; i < iCnt; i++)
		{
			dicBattleList.Add(userInfo.CaveRushInfo.BattleList[i].ID, userInfo.CaveRushInfo.BattleList[i]);
		}

		bool bNeedAppend = false;
		int iNewXiaKeID = 0;
		// When several cards are new, iNewXiaKeID ends as the last one the dictionary enumerates,
		// and only that card is a candidate for going on battle.
		foreach (var info in dicCards)
		{
			if (!dicBattleList.ContainsKey(info.Key))
			{
				bNeedAppend = true;
				iNewXiaKeID = info.Key;
				CaveRushXiaKeData xiaKeData = new CaveRushXiaKeData(iNewXiaKeID);
				CaveRushXiaKeSaveInfo saveInfo = CaveRushUtils.ConvertXiaKeDataToSaveInfo(xiaKeData);
				userInfo.CaveRushInfo.BattleList.Add(saveInfo);
			}
		}

		if (bNeedAppend)
		{
			List<int> onBattleXiakeIDList = userInfo.CaveRushInfo.CurBattleXiaKeIDList;
			if (onBattleXiakeIDList == null)
			{
				userInfo.CaveRushInfo.CurBattleXiaKeIDList = new List<int>();
				onBattleXiakeIDList = userInfo.CaveRushInfo.CurBattleXiaKeIDList;
			}

			// A new card goes on battle if no hero is current, or replaces the first current hero
			// if that hero's HP fraction is at or below 0. A living current hero is kept.
			if (onBattleXiakeIDList.Count == 0)
			{
				onBattleXiakeIDList.Add(iNewXiaKeID);
			}
			else if (onBattleXiakeIDList.Count >= 0 && CaveRushUtils.IsFloatValueLessEqual(CaveRushUtils.GetCurHPPercentByID(onBattleXiakeIDList[0]), 0))
			{
				onBattleXiakeIDList[0] = iNewXiaKeID;
			}
		}
	}

	public void ReqCaveRushConvertToHPPercent()
	{
		ReqCaveRushConvertToHPPercent req = new ReqCaveRushConvertToHPPercent();
		req.HttpRequest();
	}

	private void _OnConvertToHPPercent(RecWebBase msg)
	{
		UpdateHPPercent(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
	}

	/// <summary>
	/// The flag is set first, so the conversion counts as done even when the list is empty and
	/// nothing is converted.
	/// </summary>
	public void UpdateHPPercent(CaveRushInfo caveRushInfo)
	{
		caveRushInfo.HasConvertToHPPercent = true;
		List<CaveRushXiaKeSaveInfo> saveList = caveRushInfo.BattleList;
		if (saveList == null || saveList.Count == 0)
		{
			return;
		}
		List<CaveRushXiaKeData> dataList = CaveRushUtils.ConvertSaveInfoToXiaKeDataList(caveRushInfo.BattleList);
		CaveRushXiaKeSaveInfo xiaKeSaveInfo = null;
		for (int i = 0, iCnt = saveList.Count; i < iCnt; i++)
		{
			xiaKeSaveInfo = saveList[i];
			for (int j = 0, jCnt = dataList.Count; j < jCnt; j++)
			{
				if (xiaKeSaveInfo.ID == dataList[j].m_CardInfo.CardId)
				{
					// The HP fraction is computed against the Health of the matching converted
					// hero. For example, a CurHP of 750 and a Health of 1000 give 0.75; a hero
					// with no matching entry keeps its old fraction.
					xiaKeSaveInfo.CurHPPercent = xiaKeSaveInfo.CurHP * 1.0f / dataList[j].Health;
					break;
				}
			}
		}
	}

	public void ReqGetMessBattleExtraReward(int rewardID)
	{
		ReqCaveRushGetMessExtraReward request = new ReqCaveRushGetMessExtraReward();
		request.rewardID = rewardID;
		request.HttpRequest();
	}

	/// <summary>
	/// Adds the public messBattleExtraReward list, and does nothing when it is null or empty.
	/// </summary>
	private void _OnGetMessBattleExtraReward(RecWebBase msg)
	{
		GetMessBattleExtraReward(messBattleExtraReward, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
	}

	public void GetMessBattleExtraReward(List<NewItemStruct> itemList, CaveRushInfo caveRushInfo)
	{
		if (itemList != null && itemList.Count != 0)
		{
			AddToPackageByItemsList(itemList, caveRushInfo);
		}
	}

	/// <summary>
	/// Waits the given number of seconds when run as a coroutine, then runs the action if one was
	/// given.
	/// </summary>
	private IEnumerator WaitTime_Do(float waitTime, System.Action action)
	{
		yield return new WaitForSeconds(waitTime);
		if (action != null)
		{
			action();
		}
	}
}
