/*
 * Connects request messages to handlers that answer them by editing the shared LoginData on the
 * client. AddListener subscribes each handler to the broadcast bus under a key built from the
 * request type's name. Each shown handler casts the incoming ReqWebBase to its concrete request
 * type, gets the matching response object from GetRecWebLocalData, and changes LoginData where
 * needed. It then sets SaveLoginMsgPerFrame when data changed and sends the request and response
 * back out through _broadcast. The server-time path is different: it refreshes login data, may
 * re-send a login request, and then broadcasts its own success message.
 */
using Broadcast;
using System;
using System.Linq;
using UnityEngine;


public partial class WebServerMonitor:MonoBehaviour
{
    /// <summary>
    /// Registers every handler in one pass, so it must run before any of these messages are sent. A
    /// message sent earlier has no handler to receive it.
    /// </summary>
    public void AddListener()
    {
        // A new ReqLogin is stored in the field before any handler is registered, so handlers that
        // run later find the field already set.
        _reqLoginmsgR = new ReqLogin();
        // 登录信息更新
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(), OnLogin);
		// Each key is "Web_" followed by the enum member's name, so the sender must build the same
		// string. Some calls further down leave out ToString(), but string concatenation calls it
		// anyway, so both forms produce the same key.
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GET_SEVER_LIST.ToString(), OnGetServerLst);
        
        // 装备信息更新
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL.ToString(), OnEquipUpgradeLevel);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP.ToString(), OnEquipUpgradeStep);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_FASHION.ToString(), OnEquipFashion);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION.ToString(), OnEquipGainWeapon);
        // 单机组队更换
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER.ToString(), OnChangeCharacter);
        // 武功信息更新
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL.ToString(), OnWuGongUpgradeLevel);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP.ToString(), OnWuGongUpgradeStep);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CHANGE_WUGONG.ToString(), OnChangeWuGong);
        // 卡牌信息
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR.ToString(), OnCardUpgradeStar);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS.ToString(), OnChangeBattleCards);
        // 战力
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH.ToString(), OnChangeCombatPower);
		// 背包
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADD_ITEMS.ToString(), OnAddItems);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADD_CONSUMPTION.ToString(), OnAddConsumption);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS.ToString(), OnRecordDraw);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS.ToString(), OnResetRecordDraw);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_NUM.ToString(), OnResetNum);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS.ToString(), OnRecordGiftBag);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS.ToString(), OnResetGiftBag);
		// 单机
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_PASS_LEVEL.ToString(), OnPassLevel);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_PASS_RESOURCE.ToString(), OnPassResource);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString(), OnResourceLevelInfo);
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_STAGE_NUM.ToString(), OnResetStageNum);
		// 体力
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_USE_TILI.ToString(), OnUseTiLi);
		// 购买体力增加
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADD_TILI.ToString(), OnAddTiLi);
		// 双修
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU.ToString(), OnShuangXiu);
		// 送礼
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_GIVE.ToString(), OnBeautyGiven);
		// 领取礼包
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD.ToString(), OnBeautyReceiveAward);
		// 领取体力
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI.ToString(), OnBeautyReceiveTiLi);
		// 增加双修次数
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_ADDSHUANGXIUCNT.ToString(), OnAddShuangXiuCnt);
		// 重设剩余双修次数
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT.ToString(), OnResetShuangXiuCnt);
		// 商城兑换
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EXCHANGE_ITEM.ToString(), OnExchangeItem);
		// 领取七天奖励
		BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD.ToString(), OnGetWeekDailyReward);
        // 领取七天奖励
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GET_WEEK_NOLOOP_DAILY_REWARD.ToString(), OnGetWeekNoLoopDailyReward);
        //完成vip任务
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BECOME_VIP.ToString(), OnFinishTaskFlag);
        //完成日常任务宝箱领取
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG.ToString(), OnFinishDailyTaskBoxFlag);
        // This listener takes no payload and uses no "Web_" prefix. It reacts to the raw time
        // message and then sends a different message, GET_SERVER_TIME_SUCCESS, through
        // OnServerTime.
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS_TOSERVER.ToString(), OnServerTime);
        //读取本地数据
        BroadcastMsg.Instance.AddListener<RecLogin>(MSG_HUD.LOAD_USER_SAVE_SUCCESS.ToString(), OnLoadUserSaveSuccess);
        //网络保存标签
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_SAVE_USER_TAGS.ToString(), OnSaveUserTags);
        //饰品系统红点项选择
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_HUNSHI_XIANGQIAN.ToString(), OnReqHunShiXiangQian);
        //获取饰品
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GET_HUNSHI.ToString(), OnReqGetHunShi);
        //从饰品槽中卸下饰品
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_HUNSHI_UN_PICK.ToString(), OnReqHunShiUnPick);
        //饰品合成，转卡牌
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_HUNSHI_HECHENG.ToString(), OnReqHunShiHeCheng);

        //修改黑店干扰代价的玩家设置
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_BATTLE_MEMBER, OnCaveRushBattleMemberChanged);
        //修改黑店干扰代价的玩家设置,存js
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_CONFIRM_BATTLE_MEMBER, OnCaveRushConfirmBattleMember);
        //黑店战斗中换显示的人
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_ON_BATTLE_MEMBER, OnCaveRushChangeOnBattleXiaKe);
        //黑店重置事件
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_RESET, OnCaveRushReset);
        //黑店选门、传到下一个事件
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_EXPLORE_DOOR, OnCaveRushExploreDoor);
        //黑店走到下一节点
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_GO_TO_NEXT_LAYER, OnCaveRushGotoNextLayer);
        //黑店boss血量改变
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_CHANGE_HP, OnCaveRushChangeHP);
        //黑店开宝箱
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_OPEN_BOX, OnCaveRushBoxOpened);
        //黑店选难度
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_SELECT_LEVEL, OnCaveRushSelectLevel);
        //获取黑店宝箱
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_PACKAGE_REWARDS, OnCaveRushGetPackageRewards);

        //黑店扫荡，迷雾战
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_MOP_BATTLE, OnCaveRushMopBattle);
        //黑店扫荡，使用扫荡劵 
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_USE_MOP_COIN, OnCaveRushUseMopCoin);
        //黑店战斗数据保存
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_SAVE_BATTLE_INFO, OnCaveRushSaveBattleInfo);
        //黑店清理次数增加
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_RESET_COUNT, OnCaveRushAddResetCount);
        //黑店扫荡奖励加入背包
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_ADD_REWARDS, OnCaveRushAddRewardsToPackage);
        //黑店开始战斗，发送楼层奖励
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_FLOOR_REWARD, OnCaveRushFloorReward);
        //黑店清理后重新给下克匹配
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_UPDATE_BATTLE_LIST, OnCaveRushUpdateBattleList);
        //黑店杂兵战后换血。
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_CONVERT_TO_HP_PERCENT, OnCaveRushConvetToHPPercent);
        //黑店领取额外的杂兵战奖励。
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD, OnCaveRushGetMessBattleExtraReward);



        //兑换活动兑换
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_EXCHANGE, OnExchangeActivityExchanged);
        //兑换活动重置
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_UPDATE_SAVE_INFO, OnExchangeActivityUpdateSaveInfo);

        //基金活动
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FUND_ACTIVITY_BUY_FUND, OnBuyFund);
        // The three fund messages (buy, reward, save info) each have their own handler, so the
        // order they arrive in is up to the sender.
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FUND_ACTIVITY_GET_FUND_REWARD, OnGetFundReward);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FUND_ACTIVITY_UPDATE_SAVE_INFO, OnUpdateFundSaveInfo);

        //多日登陆
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO, OnMultiDayLoginUpdateInfo);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_GET_REWARD, OnMultiDayLoginGetReward);

        //增加每日孟婆挑战次数
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADDELITE_DAILY_COUNT, OnAddEliteDailyCount);

        //扭蛋充值数据清零
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_CHONGZHI_DATA, _OnResetChongZhiData);

        //完成连续充值成就埋点
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_ACHIEVE_TASK, OnContinueChargeAchieveTask);
        //连续充值活动的刷新
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_RESET, OnContinueChargeReset);


        //解锁宝藏宝箱物品
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_UNLOCK_BAOYI_CARD, _OnUnlockBaoYiCard);

        //领取活动获取或是消耗的礼包
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GAIN_HUODONG_XIAOHAO_GIFT, OnGainHuoDongXiaoHaoGift);
     
        // 情缘解锁
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_UNLOCK_LOVER, OnUnlockLover);
        //卡牌升阶
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CARD_STEP, OnReqCardStep);
        //领取VIP购买礼包
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BUY_VIP_GIFT_BAG, OnBuyVipGiftBag);

        // This key has no comment of its own, but it follows the same "Web_" plus enum name
        // pattern as the VIP gift bag message above it.
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_UPDATE_VIP_RESET_COUNT, OnUpdateVipResetCount);



        //扭蛋积分更新本地
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL_LOCAL, _OnUpdateLotteryIntegral_Local);
        //扭蛋领取累计奖励
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_REWARD, _OnGetIntegralReward);

        //扭蛋保存数据
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_SAVE_INFO, _OnUpdateLotterySaveInfo);
       
        
        //奖励晒图活动
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GETXIAYUAN_AWARD, OnGetXiaYuanAward);

        //摇钱树宝箱
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FINISH_SHAKE_TREE_BOX_FLAG, OnFinishShakeTreeBoxFlag);
        //摇钱树宝箱
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FINISH_SHAKE_TREE_LEVELBOX_FLAG, OnFinishShakeLevelBoxFlag);

        //请求免费摇一次
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_SEND_SHAKEDATA_FREE, OnReqShakeTreeFree);
        //请求消耗招财贴
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_USE_ZHAOCAITIE, OnReqUseShakeZhaoCaiTie);


        // 华山论剑：赢得一层
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_PASS_ROYAL_DUEL_ONE_LAYER.ToString(), OnPassRoyalDuelLayer);
        // Saving enemy info is a separate message from passing a layer, so passing a layer does
        // not store the enemy data by itself.
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_SAVE_ROYAL_DUEL_ENEMY_INFO.ToString(), OnSaveRoyalDuelEnemyInfo);
        // 华山挑战，天赋点数使用
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ROYAL_DUEL_USE_STAR.ToString(), OnUseRoyalDuelStar);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ROYAL_DUEL_ADD_BUFF.ToString(), OnRoyalDuelAddBuff);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ROYAL_DUEL_CHANGE_MEMBER.ToString(), OnRoyalDuelChangeMember);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ROYAL_DUEL_LOSE_LEVEL.ToString(), OnRoyalDyelBattleLose);
       
        // This mop-up key is passed without ToString(), and concatenation gives the same string as
        // the calls above that use it.
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ROYAL_DUEL_MOP_BATTLE, OnRoyalMopBattle);
     

        // The two lottery messages are registered together. Their handlers differ only in whether
        // they mark the data for saving.
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY_LOCAL, OnUseLotteryLocal);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY, OnUseLottery);
        


    }
    /// <summary>
    /// Copies the requested LotteryNumber into the response and broadcasts it. It does not set
    /// SaveLoginMsgPerFrame, unlike OnUseLottery.
    /// </summary>
    private void OnUseLotteryLocal(ReqWebBase msg)
    {
        // Uses an as-cast, so a message of any other type becomes null here. The read of
        // req.LotteryNumber below would then throw.
        var req = msg as ReqUseLotteryLocal;
        var rspBase = GetRecWebLocalData(req);
        var rec = rspBase as RecUseLotteryLocal;
        // Only the lottery number is echoed back. LoginData is not touched in this handler.
        rec.LotteryNumber = req.LotteryNumber;
       
        _broadcast(req, rec);
    }

    /// <summary>
    /// Same echo as OnUseLotteryLocal, but it also marks the login data for saving before
    /// broadcasting.
    /// </summary>
    private void OnUseLottery(ReqWebBase msg)
    {
        var req = msg as ReqUseLottery;
        var rspBase = GetRecWebLocalData(req);
        var rec = rspBase as RecUseLottery;
        rec.LotteryNumber = req.LotteryNumber;
        // Setting this flag is the only step that separates this handler from the local variant.
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    /// <summary>
    /// Records a claimed time-reward box id in ShakeTreeInfo.TimeRewardsId and always broadcasts a
    /// response, whether or not the id was new.
    /// </summary>
    private void OnFinishShakeTreeBoxFlag(ReqWebBase msg)
    {
        var req = msg as ReqFinishShakeTreeBoxFlag;
        var rspBase = GetRecWebLocalData(req);
        var rec = rspBase as RecFinishShakeTreeBoxFlag;

        var data = LoginData;
        // A duplicate id skips both the Add and the save flag. Claiming the same box twice leaves
        // one entry and nothing to save.
        if (!data.UserInfo.ShakeTreeInfo.TimeRewardsId.Contains(req.AwardBoxId))
        {
            data.UserInfo.ShakeTreeInfo.TimeRewardsId.Add(req.AwardBoxId);
            SaveLoginMsgPerFrame = true;
        }

        // The response goes out even for a duplicate claim, so listeners cannot tell from this
        // handler alone whether anything changed.
        _broadcast(req, rec);
    }

    /// <summary>
    /// Claims a level-reward box and levels the shake tree up by one in the same step.
    /// </summary>
    private void OnFinishShakeLevelBoxFlag(ReqWebBase msg)
    {
        var req = msg as ReqFinishShakeTreeLevelBoxFlag;
        // The as-cast is applied straight to the result of GetRecWebLocalData. If the types do not
        // match, null is what gets broadcast.
        var rspBase = GetRecWebLocalData(req) as RecFinishShakeTreeLevelBoxFlag;
        var data = LoginData;
        var treeInfo = data.UserInfo.ShakeTreeInfo;
        // A duplicate box id skips the whole block, so the tree cannot gain a second level from
        // the same box.
        if (!data.UserInfo.ShakeTreeInfo.LevelRewardsId.Contains(req.AwardBoxId))
        {
            data.UserInfo.ShakeTreeInfo.LevelRewardsId.Add(req.AwardBoxId);

            // The cost is looked up for the current level before Level is incremented. For
            // example, if the lookup for level 3 gave 100 and Exp was 150, Exp becomes 50 and then
            // Level becomes 4. Swapping these two lines would charge the next level's cost
            // instead.
            treeInfo.Exp -= DataManager.GetShakeUpgradeExp((int)treeInfo.Level);
            treeInfo.Level += 1;

            SaveLoginMsgPerFrame = true;
        }
        // Broadcast happens on both paths, new or duplicate id.
        _broadcast(req, rspBase);
    }

    /// <summary>
    /// Uses one free shake: it stamps the time, lowers FreeCount by one, passes the updated tree
    /// info to ProxyShakeTree, and marks the data for saving.
    /// </summary>
    private void OnReqShakeTreeFree(ReqWebBase _mgs)
    {
        var msg = _mgs as ReqShakeFree;
        var rspBase = GetRecWebLocalData(msg);
        var rec = rspBase as RecShakeFree;
        var data = LoginData;

        //本地修改好数值并去服务器同步
        data.UserInfo.ShakeTreeInfo.LastFreeTime = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
        // The timestamp above comes from ServerTime, not the device clock, and uses a 24-hour
        // "yyyy-MM-dd HH:mm:ss" format. Anything that reads LastFreeTime must parse that same
        // format.
        data.UserInfo.ShakeTreeInfo.FreeCount--;
        // Called after both fields are changed, so ProxyShakeTree receives the new time and the
        // lowered count.
        ProxyShakeTree.instance.UpdateTreeData(data.UserInfo.ShakeTreeInfo, 1, true, false);

        SaveLoginMsgPerFrame = true;
        // The response object is broadcast as returned by GetRecWebLocalData. No fields are copied
        // into it here.
        _broadcast(msg, rec);
    }

    /// <summary>
    /// Spends one of the given items from the bag and echoes the item type id in the response.
    /// </summary>
    private void OnReqUseShakeZhaoCaiTie(ReqWebBase _msg)
    {
        var msg = _msg as ReqShakeUseZhaoCaiTie;
        var rspBase = GetRecWebLocalData(msg);
        var rec = rspBase as RecShakeUseZhaoCaiTie;
        var data = LoginData;

        rec.ItemTypeId = msg.ItemTypeId;
        // The bag entry is looked up by ItemTypeId and lowered by exactly one for each request.
        data.UserInfo.Bag[msg.ItemTypeId]--;

        SaveLoginMsgPerFrame = true;
        _broadcast(msg, rec);
    }
    
    /// <summary>
    /// Handler for the raw server-time message. The refresh runs first, so listeners of
    /// GET_SERVER_TIME_SUCCESS see the updated login data.
    /// </summary>
    void OnServerTime()
    {
        HandleServerTime();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString());
    }

    /// <summary>
    /// Refreshes login data after a time sync. Passing login = true skips the logged-in check and
    /// the outgoing ReqLogin, which suits a call made during the login itself.
    /// </summary>
    public void HandleServerTime(bool login = false)
    {
        // Outside the login path, nothing happens until the user has logged in.
        if (!ProxyUser.Instance.hasLogin && !login)
            return;

        // Without a synced server time nothing is refreshed, so time-dependent data is never
        // recalculated from an unsynced clock.
        if (!ServerTime.Instance.syncTimeFlag)
            return;

        var data = LoginData;

        // Runs the refresh before the save flag is set and before the login request is sent, so
        // both act on the refreshed data.
        _loginRefreshDataHndler();

        SaveLoginMsgPerFrame = true;

        // Only the non-login path sends a fresh ReqLogin. The login path is already inside a login
        // and does not start another.
        if (!login)
        {
            ReqLogin _req = new ReqLogin();
            // The user id comes from data.UserInfo.Uid, converted with Convert.ToInt32.
            _req.UserId = System.Convert.ToInt32(data.UserInfo.Uid);
            _req.HttpRequest();
        }

       

        

		// syncTimeFlag is checked again here after the refresh and the request.
		if (ServerTime.Instance.syncTimeFlag)
        {
            // The tag is written only when the key is missing or its value is null or empty. The
            // first recorded time is kept, and later syncs do not overwrite it.
            if (!LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.FBGame.ToString()) || string.IsNullOrEmpty(LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.FBGame.ToString()]))
            {
                // The stored value uses the same server-time string format as LastFreeTime in
                // OnReqShakeTreeFree.
                _setNetWorkPlayerTags(PlayerPrefsEnum.FBGame.ToString(), ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));
            }
		}
    }

    /// <summary>
    /// Answers the server-list request with the local response and changes nothing in LoginData.
    /// </summary>
    private void OnGetServerLst(ReqWebBase msg)
    {
        var req = msg as ReqGetSeverList;
        var rspBase = GetRecWebLocalData(req);
        var rec = rspBase as RecGetSeverList;

        // Uses SaveDataAndBroadcast rather than setting SaveLoginMsgPerFrame and calling
        // _broadcast as the other handlers here do.
        SaveDataAndBroadcast(req, rec);
    }
}
