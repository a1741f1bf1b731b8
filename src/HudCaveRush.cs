/*
 * Runs the cave rush screen and hands most of its work to child panels. InitByCoroutine spreads
 * setup over several frames, waiting one frame before each stage: the first-frame panel Init1
 * calls and closing of sub-panels, then the CaveRushUtils data refresh and the battle-result tip,
 * then the panel Init calls with the XiaKe to show, then hiding HudMain's no-nest common panel,
 * then the preload. AddListener routes broadcast messages to private handlers that forward to the
 * panels, and ReleaseListener undoes each registration. State is shared through CaveRushUtils
 * static fields, ProxyUser's CaveRushInfo and CaveRushReqUtils. Invoke_Close shows the common
 * panel again only if this HUD hid it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Broadcast;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class HudCaveRush : HudBase
{
    private bool m_Inited = false;
    public GameObject m_RulePanel;
    public CaveRushMiddlePanel m_CaveRushMiddlePanel;
    public CaveRushBottomPanel m_CaveRushBottomPanel;
    public CaveRushChuZhanXiaKePanel m_CaveRushChuZhanXiaKePanel;
    public CaveRushChangeCurrentXiaKePanel m_CaveRushChangeCurrentXiaKePanel;
    public CaveRushPackagePanel m_CaveRushPackagePanel;
    public CaveRushMopVSPanel m_CaveRushMopPanel;
    public FlashRedPanel m_FlashRedPanel;
    public BuyItemPanel m_BuyItemPanel;

    /// <summary>
    /// _OnCacheRes reparents objects sent with CAVE_RUSH_CACHE_RES under this transform and
    /// deactivates them.
    /// </summary>
    public Transform m_ResCacheRoot;

    /// <summary>
    /// End point of every reward fly path; its animation plays again each time one effect arrives.
    /// </summary>
    public UIPlayAnimation m_PackagePointAnim;
    /// <summary>
    /// Middle control point of the Catmull-Rom path that reward effects follow.
    /// </summary>
    public Transform m_InterPointTrans;

    #region Init

    public override IEnumerator InitByCoroutine()
    {
        yield return null;
        #region 第一帧初始化
        // Both Init1 calls run here, two frames before the matching Init calls at the third stage.
        m_CaveRushBottomPanel.Init1(this);
        m_CaveRushMiddlePanel.Init1(this);
        m_CaveRushChuZhanXiaKePanel.ClosePanel();
        m_CaveRushChangeCurrentXiaKePanel.ClosePanel();
        m_BuyItemPanel.ClosePanel();
        m_CaveRushPackagePanel.ClosePanel();
        m_CaveRushMopPanel.ClosePanel();
        m_RulePanel.SetActive(false);
        #endregion
        yield return null;
        #region 第二帧初始化
        // The level's max layer, floor rewards, guide flag and HP percents are refreshed before
        // anything reads them in the third stage.
        CaveRushUtils.UpdateCurLevelMaxLayer();
        int curCaveLevelID = CaveRushUtils.GetCurrentCaveLevelID();
        CaveRushUtils.UpdateFloorRewardDataByLevelID(curCaveLevelID);
        CaveRushUtils.UpdatekHasGuideToNextLayerFlag();
        CaveRushUtils.ConvertToHPPercent();
        // Runs after the data refresh, so the win or loss tip for a battle just left appears as
        // the screen opens.
        _OnBackFromBattle();
        #endregion
        yield return null;
        #region 第三帧初始化
        // Must come before GetCurShowXiaKeData, which reads its battle list through GetBattleList
        // when the list isn't confirmed.
        m_CaveRushChuZhanXiaKePanel.Init(null);
        m_CaveRushMiddlePanel.Init();
        m_CaveRushBottomPanel.CurBattleXiaKe = GetCurShowXiaKeData();
        m_CaveRushBottomPanel.Init();
        #endregion
        yield return null;
        #region 第四帧初始化
        // HandCloseNoNestCommon is set only when the hide call returns true, so Invoke_Close
        // restores the panel only if this HUD hid it.
        if (HudMain.Instance.SetNoNestCommonPanelDisplay(false))
        {
            HudMain.Instance.HandCloseNoNestCommon = true;
        }
        #endregion
        yield return null;

        // Starts the preload for the current layer. Invoke_Close and OnDestroy both call
        // CaveRushPreLoadRelease.
        CaveRushUtils.CaveRushPreLoad((int) ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer);
        _onRefreshGoldAndCoins();
        InitByCoroutineCallback();
    }

    #endregion

    /// <summary>
    /// Keep this list and ReleaseListener in step: each key and handler added here is removed there
    /// with the same generic type arguments.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();

        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_CHANGE_BATTLE_MEMBER.ToString(), _OnCaveRushBattleMemberChanged);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_CHANGE_CUR_BATTLE_XIAKE.ToString(), _OnCaveRushCurBattleXiaKeChanged);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_GO_TO_NEXT_LAYER.ToString(), _OnGotoNextLayer);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_OPEN_CHANGE_CURRENT_BATTLE_XIAKE.ToString(), _OpenChangeCurrentBattleXiaKe);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_CHANGE_HP.ToString(), _OnCharacterHPChanged);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_OPEN_BOX.ToString(), _OnBoxOpened);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_PLAY_GOTO_NEXT_LAYER_ANIM.ToString(), _PlayGotoNextLayerAnim);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_REFRESH_MOP_COIN.ToString(), _RefreshMopCoin);
        BroadcastMsg.Instance.AddListener<CaveRushEnemyData, int>(MSG_HUD.CAVE_RUSH_CLICK_ENEMY.ToString(), _OnClickEnemy);
        BroadcastMsg.Instance.AddListener<GameObject>(MSG_HUD.CAVE_RUSH_CACHE_RES.ToString(), _OnCacheRes);
        BroadcastMsg.Instance.AddListener<List<NewItem>>(MSG_HUD.CAVE_RUSH_PLAY_REWARD_FLY_EFFECT.ToString(), PlayRewardFlyEffect);
        BroadcastMsg.Instance.AddListener<Action>(MSG_HUD.CAVE_RUSH_OPEN_CHANGE_BATTLE_MEMBER_LIST.ToString(), _OpenChangeBattleMemberList);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CAVE_RUSH_PLAY_FLASH_RED.ToString(), _PlayFlashRed);
        BroadcastMsg.Instance.AddListener<CaveRewardPanelStruct>(MSG_HUD.CAVE_RUSH_OPEN_CAVE_REWARD_PANEL.ToString(), _OpenRewardPanel);

        // The child panels register their own listeners only through this call, so they follow
        // this HUD's listener lifetime.
        m_CaveRushBottomPanel.AddListener();
        m_CaveRushMopPanel.AddListener();
        m_CaveRushMiddlePanel.AddListener();
        m_CaveRushChangeCurrentXiaKePanel.AddListener();

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), _onRefreshGoldAndCoins);
    }

    public override void ReleaseListener()
	{
		base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_CHANGE_BATTLE_MEMBER.ToString(), _OnCaveRushBattleMemberChanged);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_CHANGE_CUR_BATTLE_XIAKE.ToString(), _OnCaveRushCurBattleXiaKeChanged);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_GO_TO_NEXT_LAYER.ToString(), _OnGotoNextLayer);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_OPEN_CHANGE_CURRENT_BATTLE_XIAKE.ToString(), _OpenChangeCurrentBattleXiaKe);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_CHANGE_HP.ToString(), _OnCharacterHPChanged);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_OPEN_BOX.ToString(), _OnBoxOpened);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_PLAY_GOTO_NEXT_LAYER_ANIM.ToString(), _PlayGotoNextLayerAnim);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_REFRESH_MOP_COIN.ToString(), _RefreshMopCoin);
        BroadcastMsg.Instance.ReleaseListener<CaveRushEnemyData, int>(MSG_HUD.CAVE_RUSH_CLICK_ENEMY.ToString(), _OnClickEnemy);
        BroadcastMsg.Instance.ReleaseListener<GameObject>(MSG_HUD.CAVE_RUSH_CACHE_RES.ToString(), _OnCacheRes);
        BroadcastMsg.Instance.ReleaseListener<List<NewItem>>(MSG_HUD.CAVE_RUSH_PLAY_REWARD_FLY_EFFECT.ToString(), PlayRewardFlyEffect);
        BroadcastMsg.Instance.ReleaseListener<Action>(MSG_HUD.CAVE_RUSH_OPEN_CHANGE_BATTLE_MEMBER_LIST.ToString(), _OpenChangeBattleMemberList);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CAVE_RUSH_PLAY_FLASH_RED.ToString(), _PlayFlashRed);
        BroadcastMsg.Instance.ReleaseListener<CaveRewardPanelStruct>(MSG_HUD.CAVE_RUSH_OPEN_CAVE_REWARD_PANEL.ToString(), _OpenRewardPanel);

        m_CaveRushBottomPanel.ReleaseListener();
        m_CaveRushMopPanel.ReleaseListener();
        m_CaveRushMiddlePanel.ReleaseListener();
        m_CaveRushChangeCurrentXiaKePanel.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), _onRefreshGoldAndCoins);
    }

    #region Methods

    /// <summary>
    /// 回到该界面胜利后需要执行的操作
    /// </summary>
	private void _OnBackFromBattle()
	{
        // _OnClickEnemy sets m_CurEnemyData before it loads the battle scene. Without it there is
        // no enemy name for the tip.
        if (CaveRushUtils.m_CurEnemyData == null)
        {
            return;
        }

        // The flag is cleared at the end of this block, so the result is reported once per return
        // from battle.
        if (CaveRushUtils.m_NeedShowBattleResultInfo)
        {
            if (CaveRushUtils.m_IsLeveLBattleWin)
            {
                HudTips.Instance.PlayTip(string.Format("你已经击退玩家[A12828]{0}[-]并获得额外奖励",CaveRushUtils.m_CurEnemyData.m_FakePlayer.Name));

                // The extra reward list is set to null after it is shown, so a later call won't
                // show the same items again.
                if (CaveRushReqUtils.Instance.messBattleExtraReward!=null && CaveRushReqUtils.Instance.messBattleExtraReward.Count > 0)
                {
                    CaveRewardPanelStruct panelStruct;
                    panelStruct.itemsList = CaveRushReqUtils.Instance.messBattleExtraReward;
                    panelStruct.titleIndex = 0;
                    panelStruct.hasFlyEffect = false;
                    panelStruct.closeCallback = null;

                    _OpenRewardPanel(panelStruct);
                    CaveRushReqUtils.Instance.messBattleExtraReward = null;
                }
            }
            else
            {
                HudTips.Instance.PlayTip(string.Format("一阵刀光剑影后，你已体力不支，[A12828]{0}[-]早已不见", CaveRushUtils.m_CurEnemyData.m_FakePlayer.Name));
            }

            CaveRushUtils.m_NeedShowBattleResultInfo = false;
        }
    }

    private void _OnCaveRushBattleMemberChanged()
    {
        // Writes the panel's chosen members into the saved BattleList, then refreshes the bottom
        // panel's shown XiaKe and HP.
        CaveRushUtils.UpdateBattleList(m_CaveRushChuZhanXiaKePanel.GetBattleList(), ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList);
        m_CaveRushBottomPanel.CurBattleXiaKe = GetCurShowXiaKeData();
        m_CaveRushBottomPanel.OnCharacterHPChanged();
    }

    private void _OnCaveRushCurBattleXiaKeChanged()
    {
        CaveRushXiaKeData curXiaKeData = GetCurShowXiaKeData();
        SetCurShowBattleXiaKe(curXiaKeData);
    }

    private void _OnGotoNextLayer()
    {
        m_CaveRushMiddlePanel.OnGotoNextLayer();
    }

    private void _OpenChangeBattleMemberList(Action confirmCallback)
    {
        m_CaveRushChuZhanXiaKePanel.Init(confirmCallback);
        m_CaveRushChuZhanXiaKePanel.OpenPanel();
    }

    private void _OpenChangeCurrentBattleXiaKe()
    {
        m_CaveRushChangeCurrentXiaKePanel.Init(null);
    }

    /// <summary>
    /// Opens the change-current-XiaKe panel with a confirm callback. Only on confirm is battle
    /// state stored and the Test scene loaded, with BattleToMainHud pointing back to this HUD.
    /// </summary>
    private void _OnClickEnemy(CaveRushEnemyData enemyData, int pathIndex)
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);

        m_CaveRushChangeCurrentXiaKePanel.Init(() =>
        {
            CaveRushUtils.m_CurBattlePathIndex = pathIndex;
            GameRunningData.Instance.BattleToMainHud = global::HudType.HudCaveRush;
            ProxyRoom.Instance.RoomState = null;

            // Real enemies load their own LevelID. Every fake player shares
            // CAVE_RUSH_FAKE_PLAYER_LEVEL_ID.
            if (!enemyData.IsFakePlayer)
            {
                ConfigManager.Instance.TestLevel = enemyData.LevelID;
            }
            else
            {
                ConfigManager.Instance.TestLevel = CaveRushUtils.CAVE_RUSH_FAKE_PLAYER_LEVEL_ID;
            }
            // Kept so _OnBackFromBattle can name this enemy after the battle.
            CaveRushUtils.m_CurEnemyData = enemyData;

            GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
        });

        BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_FAKE_PLAYER.ToString());
    }

    private void _OnCacheRes(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.transform.parent = m_ResCacheRoot;
        obj.SetActive(false);
    }


    /// <summary>
    /// Updates the HP of each fighting XiaKe in the battle list. If no mop is running and a XiaKe
    /// is at or below zero HP, the next mop XiaKe is requested and the method returns without
    /// refreshing the bottom panel. If GetNextMopXiaKe gives 0, the game-over message is broadcast
    /// and the loop breaks, so the bottom panel still refreshes.
    /// </summary>
    private void _OnCharacterHPChanged()
    {
        List<CaveRushXiaKeSaveInfo> curOnBattleFightXiaKeInfoList = CaveRushUtils.GetCurOnBattleFightXiaKeSaveInfoList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
        List<CaveRushXiaKeData> battleList = GetBattleList();

        for (int i = 0, max = curOnBattleFightXiaKeInfoList.Count; i < max; i++)
        {
            CaveRushUtils.UpdateHPValue(curOnBattleFightXiaKeInfoList[i].ID, battleList);

            // HP percent is a float, so the zero check goes through IsFloatValueLessEqual.
            if (!Singleton<CaveRushMopUtils>.Instance.IsMopping && CaveRushUtils.IsFloatValueLessEqual(curOnBattleFightXiaKeInfoList[i].CurHPPercent, 0))
            {
                int mopEqualXiaKeID = Singleton<CaveRushMopUtils>.Instance.GetNextMopXiaKe();

                if (mopEqualXiaKeID == 0)
                {
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_OPEN_GAME_OVER_PANEL.ToString());
                    break;
                }

                List<int> newXiaKeIDList = new List<int>();
                newXiaKeIDList.Add(mopEqualXiaKeID);
                CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(newXiaKeIDList);
                return;
            }
        }

        // The bottom panel shows the first entry of the saved on-battle list.
        CaveRushXiaKeData curData = CaveRushUtils.ConvertSaveInfoToXiaKeData(curOnBattleFightXiaKeInfoList[0]);

        m_CaveRushBottomPanel.CurBattleXiaKe = curData;
        m_CaveRushBottomPanel.OnCharacterHPChanged();
    }

    /// <summary>
    /// The box reward panel uses titleIndex 3 with the fly effect on. The post-battle reward uses
    /// titleIndex 0 without it.
    /// </summary>
    private void _OnBoxOpened()
    {
        m_CaveRushMiddlePanel.OnBoxOpened();

        CaveRewardPanelStruct panelStruct;
        panelStruct.itemsList = CaveRushReqUtils.Instance.m_BoxRewardList;
        panelStruct.titleIndex = 3;
        panelStruct.hasFlyEffect = true;
        panelStruct.closeCallback = null;

        _OpenRewardPanel(panelStruct);
    }

    /// <summary>
    /// Reuses an open HudAwardsPanel or opens one, then appends the items. Only itemsList and
    /// closeCallback are read here, and closeCallback runs right after the items are added, not
    /// when the panel closes.
    /// </summary>
    private void _OpenRewardPanel(CaveRewardPanelStruct panelStruct)
    {
        HudAwardsPanel hudAwardsPanel = HudManager.Instance.GetHud(global::HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hudAwardsPanel == null)
        {
            hudAwardsPanel = HudManager.Instance.OpenHud(global::HudType.HudAwardsPanel, false) as HudAwardsPanel;
        }

        if (hudAwardsPanel != null)
        {
            hudAwardsPanel.AddItems(panelStruct.itemsList);
            if (panelStruct.closeCallback != null)
            {
                panelStruct.closeCallback();
            }
        }
    }

    private void PlayRewardFlyEffect(List<NewItem> itemList)
    {
        // Skipped when this HUD is inactive in the hierarchy, so no pooled effect is borrowed for
        // a hidden screen.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (itemList == null)
        {
            return;
        }

        Vector3[] paths = new Vector3[3];

        int lootCount = itemList.Count;
        // Start times are staggered: delay = min(0.1, 0.3 / max(1, n)). For n = 2 it is 0.1, and
        // the last effect starts at 0.1 s. For n = 5 it is 0.06, and the last starts at 0.24 s.
        // For n = 0 the loop does not run.
        float delay = Mathf.Min(0.1f, 0.3f / Mathf.Max(1, lootCount));

        for (int i = 0; i < lootCount; i++)
        {
            GameObject rewardFlyEffectObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Fx + "/$EF_Reward_Fly/EF_Reward_Fly");
            CaveRushFx rewardFlyFx = rewardFlyEffectObj.GetComponent<CaveRushFx>();
            rewardFlyFx.PlayFx();

            // Each effect starts at its reward item's position and curves through
            // m_InterPointTrans to the package point in 0.5 s.
            rewardFlyEffectObj.transform.position = itemList[i].transform.position;
            paths[0] = rewardFlyEffectObj.transform.position;
            paths[1] = m_InterPointTrans.position;
            paths[2] = m_PackagePointAnim.transform.position;

            rewardFlyEffectObj.transform.DOPath(paths, 0.5f, PathType.CatmullRom).SetDelay(delay * i).OnComplete(
                () =>
                {
                    // Returned to the pool under the same key it was borrowed with.
                    Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Fx + "/$EF_Reward_Fly/EF_Reward_Fly", rewardFlyEffectObj);
                    m_PackagePointAnim.Play();
                });
        }
    }

    private void _PlayFlashRed(int loopTimes)
    {
        // Flashes from fully transparent red to red at 0.7 alpha, with loopTimes supplied by the
        // broadcaster.
        m_FlashRedPanel.Play(loopTimes, new Color(1, 0, 0, 0), new Color(1, 0, 0, 0.7f), 0.5f);
    }

    private void _PlayGotoNextLayerAnim()
    {
        AudioManager.PlaySound(AudioManager.CaveRushJiaoBu, 0.1f);
        m_CaveRushMiddlePanel.PlayGotoNextLayerAnim();
    }

    private void _RefreshMopCoin()
    {
        m_CaveRushBottomPanel.OnRefreshMopCoin();
        m_BuyItemPanel.OnRefreshBuyItem();
    }

    #endregion

    #region Interface For Other Class

    /// <summary>
    /// If the battle list isn't confirmed, picks the first XiaKe of the panel's list after sorting
    /// by CompareZDL. Otherwise picks the first current XiaKe in mop order. If that one has no HP
    /// left, it switches to the next mop XiaKe and sends a change request. If the current ID list
    /// is empty, it falls back to the first saved BattleList entry.
    /// </summary>
    private CaveRushXiaKeData GetCurShowXiaKeData()
    {
        List<int> curBattleXiaKeIDList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList;
        CaveRushXiaKeData curBattleXiaKe;
        if (!ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleListConfirmed)
        {
            List<CaveRushXiaKeData> showList = GetBattleList();
            // Sorts a copy, so the list returned by the panel keeps its order.
            List<CaveRushXiaKeData> sortList = new List<CaveRushXiaKeData>(showList);
            sortList.Sort(CaveRushUtils.CompareZDL);
            curBattleXiaKe = sortList[0];
        }
        else
        {
            List<CaveRushXiaKeData> curXiaKeList = new List<CaveRushXiaKeData>();
            for (int i = 0, dataLength = curBattleXiaKeIDList.Count; i < dataLength; i++)
            {
                    curXiaKeList.Add(CaveRushUtils.GetXiaKeDataByID(curBattleXiaKeIDList[i]));
            }
            curXiaKeList.Sort(Singleton<CaveRushMopUtils>.Instance.MopOrderCompareFunc);
            if (curXiaKeList.Count > 0)
            {
                // By default, show the first xiakeData in the list
                curBattleXiaKe = curXiaKeList[0];
                if (curBattleXiaKe.CurHPAbsolute <= 0)
                {
                    int mopCoinXiaKe = Singleton<CaveRushMopUtils>.Instance.GetNextMopXiaKe();
                    if (mopCoinXiaKe == 0)
                    {
                        HudTips.Instance.PlayTip("全部侠客阵亡");
                        // With no mop XiaKe left, the dead XiaKe is still returned, so callers
                        // always get something to show.
                        return curBattleXiaKe;
                    }
                    curBattleXiaKe = CaveRushUtils.GetXiaKeDataByID(mopCoinXiaKe);

                    List<int> newXiaKeIDList = new List<int>();
                    newXiaKeIDList.Add(mopCoinXiaKe);

                    // The replacement is shown at once while the change request goes out to the
                    // server.
                    CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(newXiaKeIDList);
                }
            }
            else
            {
                curBattleXiaKe = CaveRushUtils.ConvertSaveInfoToXiaKeData(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList[0]);
            }
        }
        return curBattleXiaKe;
    }

    public List<CaveRushXiaKeData> GetBattleList()
    {
        return m_CaveRushChuZhanXiaKePanel.GetBattleList();
    }

    public void SetCurShowBattleXiaKe(CaveRushXiaKeData xiaKeData)
    {
        m_CaveRushBottomPanel.CurBattleXiaKe = xiaKeData;
    }

    #endregion

    public override void Invoke_Close()
    {
        base.Invoke_Close();
        // Restores the common panel only if InitByCoroutine hid it, then clears the flag so a
        // later close won't restore it again.
        if (HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
        // Releases what CaveRushPreLoad loaded during init.
        CaveRushUtils.CaveRushPreLoadRelease();
    }

    public void OnDestroy()
    {
        CaveRushUtils.CaveRushPreLoadRelease();
    }
    public UILabel GoldNum;

    public void _onRefreshGoldAndCoins()
    {
        float gold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        // Gold is cast to int before Common.GetEasyNumStr formats it.
        GoldNum.text = Common.GetEasyNumStr((int)gold);
    }

    public void Invoke_BuyGold()
    {
        // Closes this HUD before opening the VIP recharge panel, passing HudType.None.
        HudManager.Instance.CloseHud(HudType, false);
        ProxyVip.Instance.OpenVipRechargePanel(global::HudType.None);
    }
}
