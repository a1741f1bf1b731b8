/*
 * Tears down the user proxy's message subscriptions, reacts to world announcements, advances
 * per-frame work, resets session state on shutdown, and serves card and nickname data taken from
 * the login reply. ReleaseListener unsubscribes handlers by message key string, generic payload
 * type and method group, and it also delegates to sub-proxies and singleton managers. A world
 * announcement that arrives over the websocket is shown as a HUD tip and then rebroadcast as a
 * pinned system chat notice. Update has to run every frame to grow the upload timer and tick
 * PxHuoDong and the stamina script. GetCardInfo and NickName read RecLogin, so they depend on a
 * stored login reply.
 */
using System;
using Newtonsoft.Json.Linq;
using DG.Tweening;
using Broadcast;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Security.Cryptography;

public partial class ProxyUser : ProxyBase {

    /// <summary>
    /// Each release must match its registration in message key, payload type and method group, or
    /// the handler stays subscribed after shutdown and can fire on a stale proxy. Sub-proxies and
    /// singleton managers release their own listeners through their own ReleaseListener calls.
    /// </summary>
    public override void ReleaseListener() {
        // The hunting and activity sub-proxies and the statistics helper release first. Each keeps
        // its own subscriptions, and none of them is covered by the direct BroadcastMsg releases
        // below.
        PxHunShi.ReleaseListener();
        PxHuoDong.ReleaseListener();
        _userStatistics.ReleaseListener();
        // The world boss proxy is reached through the generic Singleton accessor. Its listeners
        // are released through that shared instance and not through a field of this proxy.
        Singleton<ProxyWorldBoss>.Instance.ReleaseListener();
        // World announcements arrive over the websocket channel with a WebSocketMsgBase payload,
        // so they are released with that type rather than RecWebBase.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecWorldBroadCast.ToString(),
                                                                            _worldBroadCastTips);

        //  test
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_TEST.MSG_TEST_USER_ID.ToString(), OnTestUserId);
        // The generic argument has to be int[] because OnTestCharId takes an array. A release
        // typed as int or object would not match the int[] registration.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int[]>(MSG_TEST.MSG_TEST_CHAR_ID.ToString(), OnTestCharId);
        // The fight-team test hook carries a FightTeam payload, so its release is typed to match.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<FightTeam>(MSG_TEST.MSG_TEST_FIGHT_TEAM.ToString(),
                                                                    OnTestFightTeam);
        //  web -------------
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(), OnLogin);
        // Every key is built with the enum member's ToString(), so the key string is just the
        // member name. Renaming a WEB_MSG_TYPE member changes the key on both sides together, as
        // long as registration and release use the same member.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RANK.ToString(), OnRecRank);


        // Each web reply below is typed as RecWebBase. Its handler receives the base reply and
        // must cast it to the concrete reply type itself.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_MRT_DATA.ToString(), OnRecMrt);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA.ToString(),
                                                                    OnRecIntegral);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA.ToString(),
                                                                    OnRecUserIntegralData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP.ToString(),
                                                                    OnRecResetIntegralShop);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO.ToString(),
                                                                    OnRecIntegralZhanBao);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_AWARD.ToString(),
                                                                    OnRecPVPAward);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_INFO.ToString(), OnRecPVPInfo);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD.ToString(),
                                                                    OnRecIntegralRankAward);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD.ToString(),
                                                                    OnRecIntegralDuanWeiAward);


        // PVP and points-match roster changes use separate keys and separate handlers, so each one
        // must be released on its own.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER.ToString(),
                                                                    OnPvpChangeMember);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER.ToString(),
                                                                    OnJiFenShaiChangeMember);



        // Buying a points-shop item, getting an opponent and refreshing the opponent each use
        // their own key. If one of these releases is dropped, that one handler stays live.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM.ToString(),
                                                                    OnBuyIntegralShopItem);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT.ToString(),
                                                                    OnJiFenShaiGetOpponent);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT.ToString(), OnJiFenShaiRefreshOpponent);



        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER.ToString(),
                                                                    OnSingleGameChangeMember);




        // Equipment level and step upgrades release handlers that sit alongside the
        // _reqingEquipUpgradeLevel and _reqingEquipStep flags, which End clears.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL.ToString(),
                                                                    OnEquipUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP.ToString(),
                                                                    OnEquipStep);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL.ToString(),
                                                                    OnWuGongUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP.ToString(),
                                                                    OnWuGongStep);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH.ToString(),
                                                                    OnAttackDefenceHealth);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_LEVEL.ToString(),
                                                                    OnReqPassLevel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString(),
                                                                    OnReqResourceLevelInfo);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_RESOURCE.ToString(),
                                                                    OnPassResource);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_WUGONG.ToString(),
                                                                    OnWuGongChange);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS.ToString(),
                                                                    OnChangeBattleCards);


        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR.ToString(),
                                                                    OnCardUpgradeStar);

        // Adding and using stamina are released as two separate handlers.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_TILI.ToString(), OnAddTiLi);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_USE_TILI.ToString(), OnUseTiLi);


        // The beauty-related keys pair with handlers whose names differ from the key names. The
        // pairing must be copied exactly from the registration side.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU.ToString(),
                                                                    OnMajor);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_GIVE.ToString(), OnLiking);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI.ToString(),
                                                                    OnLoveGetTiLi);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD.ToString(), OnLoveHappinessReward);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_DEVICE.ToString(),
                                                                    OnRegDevice);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), OnRegName);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ITEM.ToString(),
                                                                    OnExchangeItem);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST.ToString(),
                                                                    OnRecCombatPower);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE.ToString(),
                                                                    OnPraise);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SERVER_CONTROL.ToString(),
                                                                    OnServerControl);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS.ToString(),
                                                                    OnRecordDrawGifts);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS.ToString(),
                                                                    OnResetDrawedGifts);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_CONSUMPTION.ToString(),
                                                                    OnAddConsumption);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_NUM.ToString(), OnResetNum);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_STAGE_NUM.ToString(),
                                                                    OnResetStageNum);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT.ToString(), OnResetShuangXiuCtn);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS.ToString(),
                                                                    OnRecordSoldGiftBags);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS.ToString(),
                                                                    OnResetSoldGiftBags);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD.ToString(),
                                                                    OnGetWeekDailyReward);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_WEEK_NOLOOP_DAILY_REWARD.ToString(),
                                                                    OnGetWeekNoLoopDailyReward);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM.ToString(),
                                                                    OnAddJiFenShaiChallengeCount);

        // This message carries no payload, so the non-generic overload is used here.
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(),
                                                                OnGetServerTimeSuccess);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_ITEMS.ToString(), OnAddItems);
        // REQ_BECOME_VIP is paired with OnFinishTaskFlag. A release only matches when this exact
        // key and handler pair was registered.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BECOME_VIP.ToString(),
                                                                    OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG.ToString(), OnFinishDailyTaskBoxFlag);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RAND_NAME.ToString(), OnRandomName);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOAD_USERSAVE.ToString(),
                                                                    OnLoadUserSave);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_LIST.ToString(),
                                                                    OnGetSaveList);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE.ToString(),
                                                                    OnUploadUserSave);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_CDKEY.ToString(),
                                                                    OnPickCDKey);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_USER_TAGS.ToString(),
                                                                    OnSaveUserTags);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_USER_LOGIN.ToString(),
                                                                    OnUserLogin);



        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INVITE_AWARD.ToString(),
                                                                    OnGetInviteAward);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER.ToString(),
                                                                    OnMarkAsSkilledPlayer);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION.ToString(),
                                                                    OnEquipChangeWeapon);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_FASHION.ToString(),
                                                                    OnEquipFashion);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION.ToString(),
                                                                    OnGainFashion);





        // serverstore
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_REG_SERVER.ToString(),
            OnGetRegServer);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAX_PAY_USER.ToString(),
                                                                    OnMaxPayUser);
        //  mail
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEFAULT_MAIL.ToString(),
            OnReqDefaultMail);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_MAIL.ToString(),
            _OnReqAddMail);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADDELITE_DAILY_COUNT.ToString(),
            OnReqEliteDailyCount);




        // CaveRushReqUtils is reached through its own static Instance, not through the Singleton
        // wrapper. It still releases its own listeners in the same pass.
        CaveRushReqUtils.Instance.ReleaseListener();

        // These activity managers each drop their own subscriptions. This class holds no reference
        // to their handlers.
        Singleton<HuoDongFundManager>.Instance.ReleaseListener();
        Singleton<HuoDongExchangeManager>.Instance.ReleaseListener();
        Singleton<HuoDongMultiLoginManager>.Instance.ReleaseListener();
        // The recharge-activity reset and the card-unlock replies are released here directly,
        // between the manager releases, because their handlers live on this class.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_CHONGZHI_DATA.ToString(),
            _OnResetChongZhiHuoDong);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_UNLOCK_BAOYI_CARD.ToString(), _OnUnlockBaoYiCard);


        Singleton<HuoDongContinueChargeManager>.Instance.ReleaseListener();
        // ProxyVip is reached through its own Instance property, not through Singleton.
        ProxyVip.Instance.ReleaseListener();
        Singleton<HuoDongLotteryManager>.Instance.ReleaseListener();
        // The card-step reply handler lives on this class, so it is released directly. The bag
        // proxy next to it releases its own listeners.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CARD_STEP.ToString(), OnRecCardStep);
        Singleton<ProxyBag>.Instance.ReleaseListener();


        // ProxyShakeTree is a MonoSingleton reached through the lowercase instance member, which
        // is a different accessor from the Singleton instances around it.
        MonoSingleton<ProxyShakeTree>.instance.ReleaseListener();



        // The account-bind check reply feeds RecCheckAccountBind, which NickName reads.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHECK_ACCOUNTBIND.ToString(),
                                                                    OnCheckAccountBindSuccess);


        // The remaining singletons, from the royal duel proxy down to the festival drop manager,
        // each release their own listeners. Adding a new proxy means adding its call here as well.
        Singleton<ProxyRoyalDuel>.Instance.ReleaseListener();

        Singleton<ProxyFriend>.Instance.ReleaseListener();
        Singleton<LotteryPoolManager>.Instance.ReleaseListener();

        Singleton<ProxyVersionCheck>.Instance.ReleaseListener();
        Singleton<ProxyPopHud>.Instance.ReleaseListener();
        Singleton<ProxyTraditionalLogin>.Instance.ReleaseListener();
        Singleton<AirWallController>.Instance.ReleaseListener();
        Singleton<HuoDongFesDropManager>.Instance.ReleaseListener();
    }

    /// <summary>
    /// The payload must be a RecWorldBroadCastTips. The cast below gives null for any other
    /// WebSocketMsgBase subtype, and the next dereference would then throw.
    /// </summary>
    private void _worldBroadCastTips(WebSocketMsgBase socketBase) {
        // Build index 0 is treated as the login scene. Announcements that arrive there are
        // dropped, not queued, so they are never shown later.
        if (SceneManager.GetActiveScene().buildIndex == 0) {
            // The skipped announcement is logged at error level, so it shows up in error logs even
            // though it is expected behaviour.
            Debug.LogError("在登录界面，不进行广播");
            return;
        }
        // An as cast is used, so a mismatched payload type gives null here instead of throwing at
        // the cast.
        var recTips = socketBase as RecWorldBroadCastTips;

        // The same announcement is shown twice: as a HUD tip here and as a chat entry below.
        HudBroadcastTips.Instance.PlayTip(recTips.m_BroadCastTips);

        // The announcement is wrapped as a pinned system notice with Type 1, IsTop true and
        // SetTopTime 10f. It is stamped with the local device clock, not server time.
        var chatStruct =
           new SystemChatStruct(
               new RecSystemBroadcastNotify {Type = 1, IsTop = true, SetTopTime = 10f, Content = recTips.m_BroadCastTips.content}, 
           System.DateTime.Now, ChatItemType.GongGao);
        // The notice goes out on the HUD system-announcement key, so any chat listener subscribed
        // to REQ_SEND_SYSTEM_GONGGAO receives the SystemChatStruct.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_SYSTEM_GONGGAO.ToString(), chatStruct, false);
    }



    /// <summary>
    /// The in-flight flags are cleared so that a new session can send equip step and upgrade
    /// requests again. Otherwise a request left pending at shutdown would keep blocking them.
    /// CharId is dropped with the session.
    /// </summary>
    public override void End() {
        // base.End runs before the local fields are reset, so any base shutdown logic still sees
        // the old flag and CharId values.
        base.End();
        _reqingEquipStep = false;
        _reqingEquipUpgradeLevel = false;
        // CharId is set back to null, which is the same state it has before OnTestCharId or a
        // login path assigns it.
        CharId = null;
    }

    public override void Update() {
        // Base per-frame work runs first, then the upload timer, then the activity proxy and the
        // stamina script, in that order each frame.
        base.Update();
        // This adds the frame's elapsed seconds. At 60 fps it grows by about 0.0167 each frame, or
        // about 1.0 per second. Nothing in this method resets it.
        UploadUserSaveTiming += Time.deltaTime;
        // PxHuoDong may not exist yet, and it is only ticked while it is present.
        if (PxHuoDong != null) {
            PxHuoDong.Update();
        }
        // The stamina countdown script's LateUpdate is driven from this Update call, not by Unity.
        // It therefore ticks only while this proxy's Update is being called.
        _tiLiUpdateScript.LateUpdate();
    }

    // 体力恢复倒计时
    private readonly TiLiUpdateScript _tiLiUpdateScript = new TiLiUpdateScript();



    /// <summary>
    /// The test hooks write the session fields directly and bypass any server reply.
    /// </summary>
    private void OnTestUserId(int userId) {
        // The user id taken from the test message replaces the current one at once.
        UserId = userId;
    }

    private void OnTestCharId(int[] charId) {
        // The array reference is stored as it is. Later changes made to that array by the sender
        // also show up in CharId.
        CharId = charId;
    }

    private void OnTestFightTeam(FightTeam fightTeam) {
        // The fight team from the test message replaces FightTeam directly.
        FightTeam = fightTeam;
    }

    /// <summary>
    /// Each call builds a fresh CardInfo, so callers may change the result without affecting stored
    /// data. For any nonzero id, RecLogin and its UserInfo must already be set, because they are
    /// read without a null check.
    /// </summary>
    public CardInfo GetCardInfo(int cardId) {
        // A card id of 0 means "no card". Callers get null and must check for it.
        if (cardId == 0) {
            return null;
        }
        var cardInfo = new CardInfo();
        // Example: with Cards holding id 5 at star 3, GetCardInfo(5) gives CardId 5 and CardStar
        // 3. GetCardInfo(7) with no entry for 7 gives CardId 7 and CardStar 0.
        cardInfo.CardId = cardId;
        // A card missing from the player's collection reports star 0. The stored value is cast to
        // int.
        if (!RecLogin.UserInfo.Cards.ContainsKey(cardId)) {
            cardInfo.CardStar = 0;
        } else {
            cardInfo.CardStar = (int)RecLogin.UserInfo.Cards[cardId];
        }

        // The weapon and skin are looked up even for cards the player does not own.
        cardInfo.WeaponId = GetCurrectFashionId(cardId, ItemType.Weapon);
        // Both fashion lookups use the same card id and differ only in ItemType. The weapon id
        // comes from ItemType.Weapon and the skin id from ItemType.Skin.
        cardInfo.SkinId = GetCurrectFashionId(cardId, ItemType.Skin);
        return cardInfo;
    }

    /// <summary>
    /// The getter refreshes the cached _nickName as a side effect. _name must be non-null before
    /// the else branch runs, because Equals is called on it.
    /// </summary>
    public string NickName {
        get {
            // A bound channel account that is logged in takes precedence, and its name is re-read
            // on every access.
            if (ConfigManager.Instance.IsBindingChannels &&
                ProxyUser.Instance.RecCheckAccountBind != null &&
                ProxyUser.Instance.RecCheckAccountBind.IsAccountBind &&
                ConfigManager.Instance.TencentListener.IsLogin) {
                // This branch writes _nickName but leaves _name alone. If _name already matches
                // the login name when the binding later lapses, the else branch is skipped and the
                // bound name keeps being returned.
                _nickName = ProxyUser.Instance.RecCheckAccountBind.UName;
            } else if (RecLogin != null && !_name.Equals(RecLogin.UserInfo.Name)) {
                // The raw login name goes through MemoryTools.jiema and only the result is cached
                // as the nickname. The raw value is kept in _name, so the decode reruns only when
                // the login name changes. For example, a first read with _name differing from the
                // login name decodes once, and later reads with the same name return the cache.
                _nickName = MemoryTools.jiema(RecLogin.UserInfo.Name);
                _name = RecLogin.UserInfo.Name;
            }
            // If neither branch applies, the previously cached nickname is returned unchanged.
            return _nickName;
        }
    }

    #region web

    /// <summary>
    /// 用户登陆
    /// </summary>
    public void ReqLogin(int userId) {
        // The request is sent and nothing comes back from this method. Results arrive through the
        // registered response handlers.
        var reqLogin = new ReqLogin();
        // Only the user id is set on the request before it is sent.
        reqLogin.UserId = userId;
        // HttpRequest sends the request. The reply comes back through the REQ_LOGIN_WEB key that
        // OnLogin is subscribed to and ReleaseListener unsubscribes.
        reqLogin.HttpRequest();
    }

    /// <summary>
    /// This is a plain backing field with no checks. While it is null, NickName skips the decode
    /// branch.
    /// </summary>
    public RecLogin RecLogin {
        // The getter returns the backing field as it is, and may be null before a login reply has
        // been stored.
        get {
            return recLogin;
        }
        set {
            // Assigning a new reply changes what the NickName else branch compares against, so the
            // next NickName read may decode again.
            recLogin = value;
        }
    }

    #endregion

}
