/*
 * Keeps the client's friend, like, blacklist and chat state in one singleton and keeps it in step
 * with the server. Public Req* methods fill request objects and send them. Replies and server
 * pushes come back through BroadcastMsg under the keys registered in AddListener. Each On* handler
 * either replaces a cached Rec* object or edits it in place, then broadcasts a MSG_HUD event so
 * listening screens can redraw. Sent chat text waits in WorldChatD or MychatDic under a
 * caller-chosen unique ID until the reply names that ID, and world, own and system messages share
 * one list capped at 200 entries. The Add* helpers at the end push counters into the
 * UserStatistics object that CheckHeadFrameStatus reads back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Broadcast;
using Newtonsoft.Json;

public class ProxyFriend : Singleton<ProxyFriend>
{
    /// <summary>
    /// Within this class it is assigned only by OnReqFriendInfo, so it stays null until a
    /// friend-info reply is accepted there.
    /// </summary>
    public RecFriendInfo RecFriendInfo;
    /// <summary>
    /// Starts as (1, 1). OnReqLoadData replaces it with the downloaded value, and OnReqUpLoadData
    /// patches only the icon or the frame after a successful exchange.
    /// </summary>
    public UserHead UserHead = new UserHead(1, 1);

    /// <summary>
    /// Each cached reply object is swapped for a new one by its list handler, while the notify
    /// handlers add to or remove from whichever object is current. A reference taken before a later
    /// list reply keeps pointing at the old data.
    /// </summary>
    public RecFriendList RecFriendList = new RecFriendList();
    public RecFriendRecommendList RecFriendRecommendList = new RecFriendRecommendList();
    public RecFriendFind RecFriendFind = new RecFriendFind();
    public RecFriendApplyList RecFriendApplyList = new RecFriendApplyList();
    public RecFriendBlackList RecFriendBlackList = new RecFriendBlackList();
    public RecFriendLikeList RecFriendLikeList = new RecFriendLikeList();
    public RecGetFriendTiLi RecGetTiLi = new RecGetFriendTiLi();

    /// <summary>
    /// Outgoing world-chat text, keyed by the caller's unique ID. ReqWorldChat stores the text
    /// before sending, and OnRecWorldChat rebuilds the local echo from this entry, so the entry
    /// must exist when the reply arrives. Dictionary.Add throws if an ID is reused while its entry
    /// is still present.
    /// </summary>
    public Dictionary<int, string> WorldChatD = new Dictionary<int, string>();
    public Queue<WorldChatStruct> ChatQueue = new Queue<WorldChatStruct>();
    /// <summary>
    /// Friend-chat counterpart of WorldChatD: ReqFriendChat fills it, and OnRecFriendChat reads the
    /// sent text back by UniId.
    /// </summary>
    public Dictionary<int, string> MychatDic = new Dictionary<int, string>();
    /// <summary>
    /// Conversation history keyed by the other user's ID, with messages in arrival order. A user's
    /// list is created on that user's first message, whether it is sent, received live or delivered
    /// offline.
    /// </summary>
    public Dictionary<int, List<FriendChatStruct>> FriendChatDic = new Dictionary<int, List<FriendChatStruct>>();
    /// <summary>
    /// One shared feed for other players' world chat, the player's own world chat and system
    /// broadcasts. Every add is followed by a trim that drops index 0 once the count passes 200, so
    /// the feed holds at most 200 entries.
    /// </summary>
    public List<ChatBase> WorldChatMsgList = new List<ChatBase>();
    public Queue<SystemChatStruct> SystemBroadcastQueue = new Queue<SystemChatStruct>();
    /// <summary>
    /// The start value lies long before any server time, so FreeTime evaluates to 0 until
    /// LastChatTime is set to a recent moment.
    /// </summary>
    public DateTime LastChatTime = DateTime.Parse("2000-10-01");
    /// <summary>
    /// Length of the waiting window, read once from static data when the singleton is created.
    /// FreeTime treats it as seconds.
    /// </summary>
    private float freeCountResetTime = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_EVENTSFACTOR);
    public int InstanceId;

    public double FreeTime
    {
        get
        {
            // The remaining wait is the window minus the seconds elapsed since LastChatTime,
            // floored at 0. For example, with a 30-second window: 12 s elapsed gives 18, and 45 s
            // elapsed gives -15, which is clamped to 0.
            var cha = ServerTime.Instance.GetTime(true) - LastChatTime;
            var freeTime = freeCountResetTime - cha.TotalSeconds;
            if (freeTime < 0)
            {
                freeTime = 0;
            }

            return freeTime;
        }
    }

    /// <summary>
    /// Remembers what ReqExchangeHead asked for, because the success callback OnReqUpLoadData takes
    /// no arguments. Only one pending exchange is tracked: a second call before the reply replaces
    /// both fields.
    /// </summary>
    private ItemType _exchangeType;
    private int _exchangeId;

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Subscribes every handler under the string form of its message-type enum. REQ_FRIEND_INFO and
    /// REQ_DOWNLOAD_DATA are web replies typed RecWebBase, and all the others are websocket
    /// messages typed WebSocketMsgBase. No handler here runs before this is called.
    /// </summary>
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_FRIEND_INFO.ToString(), OnReqFriendInfo);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_DOWNLOAD_DATA.ToString(), OnReqLoadData);

        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendList.ToString(), OnRecFriendList);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendFind.ToString(), OnRecSearchFriend);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendRecommend.ToString(), OnRecFriendRecommendList);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendApplyList.ToString(), OnRecFriendApplyList);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendBlackList.ToString(), OnRecFriendBlackList);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendLikeList.ToString(), OnRecFriendLikeList);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecGetTiLi.ToString(), OnRecGetTiLi);

        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendAdd.ToString(), OnRecFriendAdd);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendAddNotify.ToString(), OnRecFriendAddNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendDel.ToString(), OnRecDelFriend);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendDelNotify.ToString(), OnRecFriendDelNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecAgreeFriend.ToString(), OnRecAgreeFriend);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecAgreeFriendNotify.ToString(), OnRecAgreeFriendNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecDisAgreeFriend.ToString(), OnRecDisAgreeFriend);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecDisAgreeFriendNotify.ToString(), OnRecDisAgreeFriendNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecOnLineNotify.ToString(), OnRecOnLineNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecDownLineNotify.ToString(), OnRecDownLineNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecPullFriendBlack.ToString(), OnRecPullFriendBlack);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecPushFriendBlack.ToString(), OnRecPushFriendBlack);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecWorldChat.ToString(), OnRecWorldChat);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecWorldChatNotify.ToString(), OnRecWorldChatNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendChat.ToString(), OnRecFriendChat);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendChatNotify.ToString(), OnRecFriendChatNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecSystemBroadcastNotify.ToString(), OnRecSystemBroadcastNotify);

        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendLike.ToString(), OnRecFriendLike);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendLikeNotify.ToString(), OnRecFriendLikeNotify);
        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendChatOffLineNotify.ToString(), OnRecFriendChatOffLineNotify);

        BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecUserAuthentication.ToString(), OnRecUserAuthentication);
    }

    /// <summary>
    /// Mirrors AddListener one-for-one with the same keys, types and delegates. A pair added to one
    /// method and not the other leaves a handler subscribed or releases one that was never added.
    /// </summary>
    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_FRIEND_INFO.ToString(), OnReqFriendInfo);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_DOWNLOAD_DATA.ToString(), OnReqLoadData);

        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendList.ToString(), OnRecFriendList);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendFind.ToString(), OnRecSearchFriend);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendRecommend.ToString(), OnRecFriendRecommendList);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendApplyList.ToString(), OnRecFriendApplyList);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendBlackList.ToString(), OnRecFriendBlackList);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendLikeList.ToString(), OnRecFriendLikeList);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecGetTiLi.ToString(), OnRecGetTiLi);

        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendAdd.ToString(), OnRecFriendAdd);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendAddNotify.ToString(), OnRecFriendAddNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendDel.ToString(), OnRecDelFriend);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendDelNotify.ToString(), OnRecFriendDelNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecAgreeFriend.ToString(), OnRecAgreeFriend);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecAgreeFriendNotify.ToString(), OnRecAgreeFriendNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecDisAgreeFriend.ToString(), OnRecDisAgreeFriend);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecDisAgreeFriendNotify.ToString(), OnRecDisAgreeFriendNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecOnLineNotify.ToString(), OnRecOnLineNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecDownLineNotify.ToString(), OnRecDownLineNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecPullFriendBlack.ToString(), OnRecPullFriendBlack);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecPushFriendBlack.ToString(), OnRecPushFriendBlack);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecWorldChat.ToString(), OnRecWorldChat);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecWorldChatNotify.ToString(), OnRecWorldChatNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendChat.ToString(), OnRecFriendChat);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendChatNotify.ToString(), OnRecFriendChatNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecSystemBroadcastNotify.ToString(), OnRecSystemBroadcastNotify);

        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendLike.ToString(), OnRecFriendLike);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendLikeNotify.ToString(), OnRecFriendLikeNotify);
        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecFriendChatOffLineNotify.ToString(), OnRecFriendChatOffLineNotify);

        BroadcastMsg.Instance.ReleaseListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecUserAuthentication.ToString(), OnRecUserAuthentication);
    }

    /// <summary>
    /// A non-null reply with a nonzero Result is ignored and the cached value is kept. Otherwise
    /// the field takes the reply cast to RecFriendInfo, which is null when msg is null or has
    /// another type.
    /// </summary>
    public void OnReqFriendInfo(RecWebBase msg)
    {
        if ((msg != null) && (msg.Result != 0))
        {
            return;
        }
        RecFriendInfo = msg as RecFriendInfo;
    }

    public void OnReqLoadData(RecWebBase msg)
    {
        // Expects a RecDownLoadData. A message of any other type makes the cast yield null, and
        // the next line then throws.
        var type = msg as RecDownLoadData;
        var loadType = type.DataType;
        // Only the head-exchange data type is handled. The payload is JSON deserialized into a
        // fresh UserHead that replaces the cached one, and every other data type is ignored.
        switch (loadType)
        {
            case LoadDataType.EXCHANGE_HEADE:
                UserHead = JsonConvert.DeserializeObject<UserHead>(type.Data);
                break;
        }
    }

    /// <summary>
    /// Uploads the avatar the player would have after the swap. The part not being changed is
    /// copied from the login reply: changing the frame to 7 while the icon is 3 sends UserHead(3,
    /// 7).
    /// </summary>
    public void ReqExchangeHead(ItemType _type, int _id)
    {
        var req = new ReqUpLoadData();
        req.DataType = (int)LoadDataType.EXCHANGE_HEADE;
        _exchangeType = _type;
        _exchangeId = _id;
        // If _type is neither HeadFrame nor HeadIcon, req.Data is left unset, but the request is
        // still sent and the fields above are still overwritten.
        if (_type == ItemType.HeadFrame)
        {
            var userHead = new UserHead(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon, _id);
            req.Data = userHead.ToString();
        }
        else if (_type == ItemType.HeadIcon)
        {
            var userHead = new UserHead(_id, ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame);
            req.Data = userHead.ToString();
        }

        // HttpRequest runs OnReqUpLoadData on success, and that method applies _exchangeType and
        // _exchangeId to the local copies.
        req.ReqSuccessCallback = OnReqUpLoadData;
        req.HttpRequest();
    }

    /// <summary>
    /// Runs once the server accepts the exchange request. The change is written to three copies:
    /// this proxy, the login reply and the monitor's saved login data. Setting SaveLoginMsgPerFrame
    /// makes the monitor persist the new avatar.
    /// </summary>
    public void OnReqUpLoadData()
    {
        if (_exchangeType == ItemType.HeadIcon)
        {
            UserHead.HeadIcon = _exchangeId;
            ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon = _exchangeId;
            WebServerMonitor.Instance.LoginData.UserInfo.UserHead.HeadIcon = _exchangeId;
        }
        else if (_exchangeType == ItemType.HeadFrame)
        {
            UserHead.HeadFrame = _exchangeId;
            ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame = _exchangeId;
            WebServerMonitor.Instance.LoginData.UserInfo.UserHead.HeadFrame = _exchangeId;
        }

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        // Listeners receive the new ID first, then whether it was an icon or a frame.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), _exchangeId, _exchangeType);
    }

    public void OnRecFriendList(WebSocketMsgBase msg)
    {
        // Replaces the whole friend list with the server's reply. The edits made in place by the
        // add, delete and online handlers apply only to the current list object.
        RecFriendList = msg as RecFriendList;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
    }

    /// <summary>
    /// Linear scan that returns a new list holding the MyFriendInfo entries whose friend is flagged
    /// online, in friend-list order. It returns an empty list when no one is online.
    /// </summary>
    public List<MyFriendInfo> GetOnLineUser()
    {
        var onlineList = new List<MyFriendInfo>();
        for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendList.FriendList[i].FriendInfo.IsOnLine)
            {
                onlineList.Add(RecFriendList.FriendList[i]);
            }
        }

        return onlineList;
    }

    /// <summary>
    /// Linear scan over the cached friend list by user ID. The answer is only as current as the
    /// last list reply plus the notify edits made since.
    /// </summary>
    public bool CheckIsFriend(int _id)
    {
        for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendList.FriendList[i].FriendInfo.UserId == _id)
            {
                return true;
            }
        }

        return false;
    }

    public void OnRecFriendRecommendList(WebSocketMsgBase msg)
    {
        RecFriendRecommendList = msg as RecFriendRecommendList;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDRECOMMENDLIST.ToString());
    }

    public void ReqSearchFriend(int _id)
    {
        var req = new ReqFriendFind();
        req.UserId = _id;
        req.Request();
    }

    public void OnRecSearchFriend(WebSocketMsgBase msg)
    {
        RecFriendFind = msg as RecFriendFind;
        // Passes the reply's Result code so the search screen can tell a hit from a miss, while
        // the found data stays in RecFriendFind.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.FIND_FRIEND_INFO.ToString(),RecFriendFind.Result);
    }
    
    public void OnRecFriendApplyList(WebSocketMsgBase msg)
    {
        RecFriendApplyList = msg as RecFriendApplyList;
        // Both the apply-list screen and the red-point badge depend on this list, so both events
        // fire.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDAPPLYLIST.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    public void OnRecFriendBlackList(WebSocketMsgBase msg)
    {
        RecFriendBlackList = msg as RecFriendBlackList;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDBLACKLIST.ToString());
    }

    public void OnRecFriendLikeList(WebSocketMsgBase msg)
    {
        RecFriendLikeList = msg as RecFriendLikeList;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIKELIST.ToString());
    }

    /// <summary>
    /// Collects the user ID of every entry in the given like list into a single request. The
    /// callback runs when the request succeeds, and OnRecGetTiLi separately updates the cached
    /// list.
    /// </summary>
    public void ReqGetTiLi(RecFriendLikeList _recFriendLikeList, Callback callback)
    {
        var req = new ReqGetFriendTiLi();
        var ids = new List<int>();
        for (int i = 0; i < _recFriendLikeList.FriendInfo.Count; i++)
        {
            ids.Add(_recFriendLikeList.FriendInfo[i].UserId);
        }

        req.UserIds = ids;
        req.ReqSuccessCallback = callback;
        req.Request();
    }

    public void OnRecGetTiLi(WebSocketMsgBase msg)
    {
        // The rest runs only for Result 1. For any other result, the reply is cached and nothing
        // else changes.
        RecGetTiLi = msg as RecGetFriendTiLi;
        if (RecGetTiLi.Result == 1)
        {
            // Removes every liked entry whose user the server listed as collected. After each
            // RemoveAt, i and count are both decremented so the element that shifted into slot i
            // is checked next: with [A, B, C] and B removed at i=1, i returns to 0, count becomes
            // 2, and the next pass checks C at index 1.
            for (int i = 0, count = RecFriendLikeList.FriendInfo.Count; i < count; i++)
            {
                if (RecGetTiLi.UserIds.Contains(RecFriendLikeList.FriendInfo[i].UserId))
                {
                    RecFriendLikeList.FriendInfo.RemoveAt(i);
                    i--;
                    count--;
                }
            }

            // The counter drops by the number of IDs in the reply, not by the number of entries
            // removed above.
            RecFriendLikeList.TodayLikeCount -= RecGetTiLi.UserIds.Count;
            var itemTypeDic = new Dictionary<int, int>();
            var tiliDic = new Dictionary<int, int>();
            // The reward goes through ProxyUser's item exchange as a single TILI amount from the
            // reply, with an empty item dictionary and NONE for every source type.
            tiliDic.Add((int) AddItemContentKGCMType.TILI, RecGetTiLi.TiLi);
            ProxyUser.Instance.ExChangeItemTip = "获得体力";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, itemTypeDic, tiliDic);

            BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIKELIST.ToString());
        }
    }

    public void ReqFriendLike(List<int> _ids)
    {
        var req = new ReqFriendLike();
        req.TargetUserIds = _ids;
        req.Request();
    }

    /// <summary>
    /// Result 1 marks each listed friend as liked and bumps three counters by the number of IDs.
    /// Result 2 only shows a tip, and other results change nothing. The REQ_FRIEND_LIKE event fires
    /// for every result.
    /// </summary>
    public void OnRecFriendLike(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendLike;
        if (type.Result == 1)
        {
            HudTips.Instance.PlayTip("点赞成功");
            // Marks every friend whose user ID is in the reply, so one reply can cover a batch
            // from ReqFriendLike.
            for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
            {
                if (type.UserIds.Contains(RecFriendList.FriendList[i].FriendInfo.UserId))
                {
                    RecFriendList.FriendList[i].IsLike = true;
                }
            }

            // The same count goes to the New Year proxy, the GiveTiLi head-frame statistic through
            // AddGiveTiLi, and the general user statistics.
            Singleton<ProxyNewYear>.instance.AddFriendTiLiCount(type.UserIds.Count);
            Singleton<ProxyFriend>.instance.AddGiveTiLi(type.UserIds.Count);
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.GiveTiLi, type.UserIds.Count);
        }
        else if (type.Result == 2)
        {
            HudTips.Instance.PlayTip("已经点赞");
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_FRIEND_LIKE.ToString(),type.Result,type.UserIds);
    }

    public void OnRecFriendLikeNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendLikeNotify;
        // Appends the incoming like without checking for duplicates, then refreshes both the like
        // list and the red point.
        RecFriendLikeList.FriendInfo.Add(type.FriendInfo);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIKELIST.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    public void ReqAddFriend(int _id)
    {
        var req = new ReqFriendAdd();
        req.TargetUserId = _id;
        req.Request();
    }

    /// <summary>
    /// Each known result code shows its own tip. For codes 2, 4, 5 and 6 the flag is set and the
    /// handler returns early, keeping the recommend entry. Codes 0 and 1, and any unlisted code,
    /// fall through to remove the user from the recommend list.
    /// </summary>
    public void OnRecFriendAdd(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendAdd;
        bool remove = false;
        switch (type.Result)
        {
            case 0:
                HudTips.Instance.PlayTip("没有该好友");
                break;
            case 1:
                HudTips.Instance.PlayTip("申请成功");
                break;
            case 2:
                HudTips.Instance.PlayTip("对方申请列表满了");
                remove = true;
                break;
            case 4:
                HudTips.Instance.PlayTip("已经申请");
                remove = true;
                break;
            case 5:
                HudTips.Instance.PlayTip("已经是好友");
                remove = true;
                break;
            case 6:
                HudTips.Instance.PlayTip("您的好友列表已满");
                remove = true;
                break;
        }

        if (remove)
        {
            return;
        }

        // Removes only the first matching recommendation, then breaks. The loop's count is not
        // adjusted because it stops right after the removal.
        for (int i = 0, count = RecFriendRecommendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendRecommendList.FriendList[i].UserId == type.UserId)
            {
                RecFriendRecommendList.FriendList.RemoveAt(i);
                break;
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDRECOMMENDLIST.ToString());
    }

    public void OnRecFriendAddNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendAddNotify;
        // Appends the new applicant without checking for duplicates.
        RecFriendApplyList.FriendList.Add(type.FriendInfo);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDAPPLYLIST.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    public void ReqDelFriend(int _id)
    {
        var req = new ReqFriendDel();
        req.TargetUserId = _id;
        req.Request();
    }

    /// <summary>
    /// Result 1 removes the first friend with the reply's user ID, then shows a tip and refreshes.
    /// Result 0 shows a failure tip, and any other result does nothing.
    /// </summary>
    public void OnRecDelFriend(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendDel;
        switch (type.Result)
        {
            case 0:
                HudTips.Instance.PlayTip("删除失败");
                break;
            case 1:
                for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
                {
                    if (RecFriendList.FriendList[i].FriendInfo.UserId == type.UserId)
                    {
                        RecFriendList.FriendList.RemoveAt(i);
                        break;
                    }
                }

                HudTips.Instance.PlayTip("删除成功");
                BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
                break;
        }
    }

    public void OnRecFriendDelNotify(WebSocketMsgBase msg)
    {
        // Same removal as a successful delete, but it is driven by the other side, so no tip is
        // shown.
        var type = msg as RecFriendDelNotify;
        for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendList.FriendList[i].FriendInfo.UserId == type.UserId)
            {
                RecFriendList.FriendList.RemoveAt(i);
                break;
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
    }

    public void ReqAgreeFriend(int _id)
    {
        var req = new ReqAgreeFriend();
        req.UserId = _id;
        req.Request();
    }

    /// <summary>
    /// Result 1 moves the applicant from the apply list into the friend list. Results 2 to 4 only
    /// show their tips, and other codes do nothing.
    /// </summary>
    public void OnRecAgreeFriend(WebSocketMsgBase msg)
    {
        var type = msg as RecAgreeFriend;
        if (type.Result == 1)
        {
            FriendInfo friendInfo = null;
            // Removes every apply-list entry for this user, with the same i/count step-back as
            // OnRecGetTiLi. friendInfo keeps the last match and is used to build the new friend
            // entry.
            for (int i = 0, count = RecFriendApplyList.FriendList.Count; i < count; i++)
            {
                if (RecFriendApplyList.FriendList[i].UserId == type.UserId)
                {
                    friendInfo = RecFriendApplyList.FriendList[i];
                    RecFriendApplyList.FriendList.RemoveAt(i);
                    i--;
                    count--;
                }
            }
            // The IsLike flag comes from the reply, not from the applicant's entry.
            RecFriendList.FriendList.Add(new MyFriendInfo(friendInfo, type.IsLike));
            BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
            BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDAPPLYLIST.ToString());
            BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
        }
        else if (type.Result == 2)
        {
            HudTips.Instance.PlayTip("对方已经是您的好友");
        }
        else if(type.Result == 3)
        {
            HudTips.Instance.PlayTip("对方好友列表已满");
        }
        else if (type.Result == 4)
        {
            HudTips.Instance.PlayTip("您的好友列表已满");
        }
    }

    public void OnRecAgreeFriendNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecAgreeFriendNotify;
        // The other side accepted, so the friend entry is built directly from the pushed info.
        RecFriendList.FriendList.Add(new MyFriendInfo(type.FriendInfo,type.IsLike));
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
    }

    public void ReqDisAgreeFriend(List<int> _id)
    {
        var req = new ReqDisAgreeFriend();
        req.Ids = _id;
        req.Request();
    }

    public void OnRecDisAgreeFriend(WebSocketMsgBase msg)
    {
        var type = msg as RecDisAgreeFriend;
        if (type.Result == 1)
        {
            // Drops every application whose user ID is in the reply's Ids, only when Result is 1.
            // The apply-list and red-point events still fire for every result.
            for (int i = 0, count = RecFriendApplyList.FriendList.Count; i < count; i++)
            {
                if (type.Ids.Contains(RecFriendApplyList.FriendList[i].UserId))
                {
                    RecFriendApplyList.FriendList.RemoveAt(i);
                i--;
                    count--;
                }
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDAPPLYLIST.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    public void OnRecDisAgreeFriendNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecDisAgreeFriendNotify;
    }

    public void OnRecOnLineNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecOnLineNotify;
        // Online and offline pushes flip the flag on the first matching friend only. Users missing
        // from the list are ignored, but the list event still fires.
        for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendList.FriendList[i].FriendInfo.UserId == type.UserId)
            {
                RecFriendList.FriendList[i].FriendInfo.IsOnLine = true;
                break;
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
    }

    public void OnRecDownLineNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecDownLineNotify;
        for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendList.FriendList[i].FriendInfo.UserId == type.UserId)
            {
                RecFriendList.FriendList[i].FriendInfo.IsOnLine = false;
                break;
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDLIST.ToString());
    }

    public void ReqPullFriendBlack(int _id)
    {
        var req = new ReqPullFriendBlack();
        req.UserId = _id;
        req.Request();
    }

    /// <summary>
    /// On success, the blocked user's FriendInfo is taken from the first world-chat message by that
    /// user in WorldChatMsgList. If none is in the feed, nothing is added to the local blacklist.
    /// PULL_FRIEND_BLACK carries the Result code for every outcome.
    /// </summary>
    public void OnRecPullFriendBlack(WebSocketMsgBase msg)
    {
        var type = msg as RecPullFriendBlack;
        if (type.Result == 1)
        {
            HudTips.Instance.PlayTip("拉黑成功");
            foreach (var chatA in WorldChatMsgList)
            {
                // Only other players' world messages carry the sender's FriendInfo, so the type is
                // checked before the cast.
                if (chatA.ChatItemType == ChatItemType.WorldFriendChatMsg)
                {
                    var chatB = chatA as WorldChatStruct;
                    if (chatB.RecWorldChatNotify.FriendInfo.UserId == type.UserId)
                    {
                        RecFriendBlackList.FriendList.Add(chatB.RecWorldChatNotify.FriendInfo);
                        break;
                    }
                }
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.PULL_FRIEND_BLACK.ToString(),type.Result);
    }

    public void ReqPushFriendBlack(int _id)
    {
        var req = new ReqPushFriendBlack();
        req.UserId = _id;
        req.Request();
    }

    public void OnRecPushFriendBlack(WebSocketMsgBase msg)
    {
        var type = msg as RecPushFriendBlack;
        // Removes the first blacklist entry for the user whatever the reply's Result is.
        for (int i = 0, count = RecFriendBlackList.FriendList.Count; i < count; i++)
        {
            if (RecFriendBlackList.FriendList[i].UserId == type.UserId)
            {
                RecFriendBlackList.FriendList.RemoveAt(i);
                break;
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_FRIENDBLACKLIST.ToString());
    }

    /// <summary>
    /// The text is stored under _uniId before sending so OnRecWorldChat can echo it. The failure
    /// callback ignores its argument and calls the same _replied, so the caller is called back on
    /// either outcome.
    /// </summary>
    public void ReqWorldChat(int _uniId, string _content, Callback _replied)
    {
        var req = new ReqWorldChat();
        req.Content = _content;
        req.UniId = _uniId;
        req.ReqSuccessCallback = _replied;
        req.ReqFailedCallback = (e) => _replied();
        WorldChatD.Add(_uniId, _content);
        req.Request();
    }

    public void OnRecWorldChat(WebSocketMsgBase msg)
    {
        var type = msg as RecWorldChat;
        if (type.Result == 1)
        {
            // The local echo wraps the stored text in a notify with an empty FriendInfo. It is
            // flagged as the player's own message and stamped with server time.
            var msgData = new RecWorldChatNotify(new FriendInfo(),WorldChatD[type.UniId]);
            var addChat = new WorldChatStruct(msgData, ServerTime.Instance.GetTime(true), true, ChatItemType.WorldMyChatMsg);
            WorldChatMsgList.Add(addChat);
            // Add-then-trim keeps the feed at 200 at most. The 201st entry pushes out the oldest.
            if (WorldChatMsgList.Count > 200)
            {
                RemoveWorldChatListAtFirst();
            } 
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_WORLD_CHATMSG.ToString(),type.UniId,type.Content);
            // Counts one world-chat message toward the WorldChatCount head-frame statistic for
            // each successful send.
            Singleton<ProxyFriend>.instance.AddWorldChatCount(1);
        }
    }

    public void OnRecWorldChatNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecWorldChatNotify;
        // Messages from other players are stamped with local server time on arrival, flagged as
        // not the player's own, and typed WorldFriendChatMsg, which the blacklist lookup depends
        // on.
        var addChat = new WorldChatStruct(type, ServerTime.Instance.GetTime(true), false, ChatItemType.WorldFriendChatMsg);
        WorldChatMsgList.Add(addChat);
        if (WorldChatMsgList.Count > 200)
        {
            RemoveWorldChatListAtFirst();
        } 
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_WORLD_CHATMSG_NOTICE.ToString(), addChat, true);
    }

    public void RemoveWorldChatListAtFirst()
    {
        // Assumes a non-empty list, and the callers only reach it after the count has passed 200.
        WorldChatMsgList.RemoveAt(0);
    }
    
    /// <summary>
    /// The text is stored under _uniId so OnRecFriendChat can rebuild the sent message.
    /// Dictionary.Add throws on a repeated ID that is still present.
    /// </summary>
    public void ReqFriendChat(int _id, int _uniId, string _content)
    {
        var req = new ReqFriendChat();
        req.UserId = _id;
        req.Content = _content;
        req.UniId = _uniId;
        MychatDic.Add(_uniId, _content);
        req.Request();
    }

    public void OnRecFriendChat(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendChat;
        // Result 5 shows a tip and stops. Every other result records the message in the history.
        if (type.Result == 5)
        {
            HudTips.Instance.PlayTip("离线消息已达到最大发送次数");
            return;
        }
        var time1 = ServerTime.Instance.GetTime(true);
        // A sent message is built from the text saved under UniId, flagged as the player's own,
        // and marked read so it never counts as unread.
        var chat = new FriendChatStruct(MychatDic[type.UniId], time1, true);
        chat.IsRead = true;
        // Appends to the conversation with this user, creating the list on the first message.
        if (FriendChatDic.ContainsKey(type.UserId))
        {
            FriendChatDic[type.UserId].Add(chat);
        }
        else
        {
            FriendChatDic.Add(type.UserId, new List<FriendChatStruct>() {chat});
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_CHATMSG_SUCCESS.ToString(),type.UserId,type.UniId,type.Content);
    }

    public void OnRecFriendChatNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendChatNotify;
        var time1 = ServerTime.Instance.GetTime(true);
        // Received messages start unread, stamped with local server time rather than a time from
        // the message.
        var chat = new FriendChatStruct(type.Content, time1, false);
        if (FriendChatDic.ContainsKey(type.UserId))
        {
            FriendChatDic[type.UserId].Add(chat);
        }
        else
        {
            FriendChatDic.Add(type.UserId, new List<FriendChatStruct>() {chat});
        }
        
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_FRIEND_CHATMSG.ToString(),type.UserId,chat);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    public void OnRecFriendChatOffLineNotify(WebSocketMsgBase msg)
    {
        var type = msg as RecFriendChatOffLineNotify;

        // Msg is read as pairs keyed by sender ID, each holding that sender's queued messages.
        // Each message's Time string is parsed with DateTime.Parse, so the offline history keeps
        // its original times, unlike live messages.
        foreach (var val1 in type.Msg)
        {
            for (int i = 0, count = val1.Value.Count; i < count; i++)
            {
                var chat = new FriendChatStruct(val1.Value[i].Content, DateTime.Parse(val1.Value[i].Time), false);
                if (FriendChatDic.ContainsKey(val1.Key))
                {
                    FriendChatDic[val1.Key].Add(chat);
                }
                else
                {
                    FriendChatDic.Add(val1.Key, new List<FriendChatStruct>() {chat});
                }
                // Fires once per message so open chat windows can append each one. The single
                // red-point update after the loops covers the whole batch.
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_FRIEND_CHATMSG.ToString(),val1.Key,chat);
            }
        }
        
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    public void OnRecUserAuthentication(WebSocketMsgBase msg)
    {
        var m = msg as RecUserAuthentication;
        if (m.Result == 1)
        {
            // A successful check sends the LoginSmrz announcement, with the player's nickname as
            // its only format argument.
            ReqSystemGongGao((int)SystemBroadcastType.LoginSmrz, new string[] { ProxyUser.Instance.NickName });
        }
    }
    
    public void ReqFriendChatAck(int _id)
    {
        var req = new ReqFriendChatAck();
        req.UserId = _id;
        req.Request();
    }
    
    public void ReqSystemBroadcast(int _SystemBroadcastType,string _chatContent,bool _isTop,float _topTime)
    {
        var req = new ReqSystemBroadcast();
        req.Type = _SystemBroadcastType;
        req.Content = _chatContent;
        req.IsTop = _isTop;
        req.SetTopTime = _topTime;
        req.Request();
    }

    /// <summary>
    /// Server pushes and the local-only announcements from ReqSystemSingleGongGao both arrive here.
    /// The Type integer is cast directly to ChatItemType for the feed entry.
    /// </summary>
    public void OnRecSystemBroadcastNotify(WebSocketMsgBase msg)
    {
        var m = msg as RecSystemBroadcastNotify;
        SystemChatStruct t = new SystemChatStruct(m, ServerTime.Instance.GetTime(true), (ChatItemType)m.Type);
        // Shares the 200-entry cap with world chat, so a burst of announcements can push chat
        // messages out.
        WorldChatMsgList.Add(t);
        if (WorldChatMsgList.Count > 200)
        {
            RemoveWorldChatListAtFirst();
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_SEND_SYSTEM_GONGGAO.ToString(), t, true);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }
    
    /// <summary>
    /// Linear scan that returns the FriendInfo of the first friend with this ID, or null when the
    /// user is not in the cached friend list.
    /// </summary>
    public FriendInfo GetFriendInfo(int UserId)
    {
        for (int i = 0, count = RecFriendList.FriendList.Count; i < count; i++)
        {
            if (RecFriendList.FriendList[i].FriendInfo.UserId == UserId)
            {
                return RecFriendList.FriendList[i].FriendInfo;
            }
        }
        return null;
    }
    
    public void ReqUploadVip()
    {
        var req = new ReqUpLoadData();
        req.DataType = (int)LoadDataType.UPDATE_VIP_LV;
        // Sends the VIP level from the login reply as text, with no callback, so nothing local
        // changes when the upload finishes.
        req.Data = ProxyUser.Instance.RecLogin.UserInfo.VipLv.ToString();
        req.HttpRequest();
    }
    
    /// <summary>
    /// 上传洞府闯关
    /// </summary>
    public void ReqUpLoadCaveRush()
    {
        var req = new ReqUpLoadData();
        req.DataType = (int) LoadDataType.UPLOAD_CAVE_RUSH;
        // Uploads the highest cave-rush layer reached, as text, taken from the login reply.
        req.Data = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MaxReachLayer.ToString();
        req.HttpRequest();
    }
    
    /// <summary>
    /// 上传闲置侠客
    /// </summary>
    public void ReqUpLoadXiaKeIdle(Dictionary<int,XiakeFashion> Cards)
    {
        var req = new ReqUpLoadData();
        req.DataType = (int)LoadDataType.UPLOAD_XI_AKE_IDLE;
        // The whole dictionary is serialized to JSON with Newtonsoft. ForceReq is set only on this
        // upload.
        req.Data = Newtonsoft.Json.JsonConvert.SerializeObject(Cards); 
        req.ForceReq = true;
        req.HttpRequest();
    }
    
    /// <summary>
    /// 系统广播请求
    /// </summary>
    public void ReqSystemGongGao(int _id, params string[] strs)
    {
        // Looks up the announcement template by ID and returns quietly when it is not found.
        var info = Ex.GetObject(DataManager.InformationShare, _id);
        if (info == null)
            return;
        // A fixed tag is prepended to the template before string.Format fills its {0}, {1}, ...
        // placeholders from strs in order. A template that names more placeholders than strs
        // supplies makes string.Format throw.
        string content = string.Format("[634138FF]" + info.Content, strs);
        // IsOpen decides whether the text is sent to the server for everyone or shown only on this
        // client. Both paths pass the template's type, hang-on flag and hang-on time.
        if (info.IsOpen)
        {
            ReqSystemBroadcast(info.Type, content, info.IsHangOn, info.HangonTime);
        }
        else
        {
            ReqSystemSingleGongGao(info.Type, info.IsHangOn, info.HangonTime, content);
        }
    }
    
    /// <summary>
    /// 不上传 个人可见的公告
    /// </summary>
    public void ReqSystemSingleGongGao(int Type, bool IsTop, float SetTopTime, string Content)
    {
        RecSystemBroadcastNotify broadcast = new RecSystemBroadcastNotify();
        broadcast.Type = Type;
        broadcast.IsTop = IsTop;
        broadcast.SetTopTime = SetTopTime;
        broadcast.Content = Content;
        // Rebroadcasts a hand-built notify under the websocket key, so OnRecSystemBroadcastNotify
        // handles it exactly like a server push. It only appears if AddListener has run.
        BroadcastMsg.Instance.Broadcast<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecSystemBroadcastNotify.ToString(), broadcast);
    }
    
    /// <summary>
    /// Text with at most four lines is returned unchanged. Longer text keeps the first three line
    /// breaks and joins all later lines with no separator: "a\nb\nc\nd\ne" becomes "a\nb\nc\nde".
    /// </summary>
    public string FilterMsg(string _chat)
    {
        if (!_chat.Contains("\n"))
        {
            return _chat;
        }
        var filterlist = _chat.Split('\n');
        // Splitting on '\n' gives one more part than there are line breaks, so four parts means
        // three breaks.
        if (filterlist.Length <= 4)
        {
            return _chat;
        }

        var result = string.Empty;
        for (int i = 0; i < filterlist.Length; i++)
        {
            // Parts 0 to 2 get their newline restored. Every later part is concatenated as-is.
            if (i <= 2)
            {
                result += filterlist[i] + '\n';
            }
            else
            {
                result += filterlist[i];
            }
        }

        return result;
    }

    /// <summary>
    /// Unlocked when the player's statistic for the frame's unlock type has reached UnlockNum. With
    /// UnlockNum 10, a statistic of 7 returns false, and 10 or more returns true.
    /// </summary>
    public bool CheckHeadFrameStatus(int _id)
    {
        var data = Ex.GetObject(DataManager.IdentityFrame, _id);
        var playerNum = ProxyUser.Instance.UserStatistics.GetHeadFrameStatistics((HeadFrameType) data.UnlockType);

        if (data.UnlockNum > playerNum)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// 累计达到过VIP等级与当前VIP等级不一样
    /// </summary>
    public void AddVipLevel(int _count)
    {
        // The level is passed straight through with false for both flags, unlike the counters
        // below that pass true first.
        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.VipLevel, _count,false,false);
    }

    /// <summary>
    /// 登录累计天数使用本地累加
    /// </summary>
    public void AddLoginCount(int _count)
    {
       ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.LoginLeiJiCount, _count,
            true,false);
    }

    public void AddGiveTiLi(int _count)
    {
        // Called from OnRecFriendLike with the number of friends liked in one reply.
        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.GiveTiLi, _count, true,false);
    }

    public void AddWorldChatCount(int _count =1)
    {
        // The default of 1 matches the single call in OnRecWorldChat for each successful send.
        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.WorldChatCount, _count, true,false);
    }

    public void AddHaveXiaKeCount(int _count = 1)
    {
        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.HaveXiaKeCount, _count,false,false);
    }

    public void AddXiaKe5StarCount()
    {
        // Recounts from scratch over every owned card rather than adding one at a time.
        var num = 0;
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            // Each card's value plus its CardStarShowAdd from card data is compared with 3, 4 and
            // 5, so only a total of 5 or more counts. A card at 3 plus 2 counts, while 4 plus 0
            // does not.
            if (item.Value + Ex.GetObject(DataManager.CardData, item.Key).CardStarShowAdd >= 3
                && item.Value + Ex.GetObject(DataManager.CardData, item.Key).CardStarShowAdd >= 4
                && item.Value + Ex.GetObject(DataManager.CardData, item.Key).CardStarShowAdd >= 5)
            {
                num++;
            }
        }

        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.XiaKe5StarCount, num,false,false);
    }

    /// <summary>
    /// Counts distinct accessory types from the suit of accessory 128, across both equipped and bag
    /// accessories.
    /// </summary>
    public void AddHaveLianShenCount()
    {
        AccessoryData data = DataManager.GetAccessoryDataById(128);
        List<AccessorySavaInfo> AccessoryIDList = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        AccessoryIDList.AddRange(Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysData());

        Dictionary<SuitType, List<AccessoryType>> UserCount = new Dictionary<SuitType, List<AccessoryType>>();
        List<AccessoryType> UserList = new List<AccessoryType>();
        // The dictionary only ever holds this suit's key, so the ContainsKey check below passes
        // only for accessories of the same suit.
        UserCount.Add(data.SuitType, UserList);
        for (int i = 0; i < AccessoryIDList.Count; i++)
        {
            AccessoryData accessoryData = DataManager.GetAccessoryDataById(AccessoryIDList[i].AccessoryID);
            if (UserCount.ContainsKey(accessoryData.SuitType))
            {
                // Each accessory type is recorded at most once, so duplicate pieces of the same
                // type add nothing to the count.
                if (!UserCount[data.SuitType].Contains(accessoryData.AccessoryType))
                {
                    UserCount[data.SuitType].Add(accessoryData.AccessoryType);
                }
            }
        }
        // The number of distinct types found is passed as the statistic. Owning none of the suit
        // passes 0.
        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.HaveLianShenCount, UserCount[data.SuitType].Count,false,false);
    }

    public void AddHaveSkinCount()
    {
        // Passes the current number of owned skins from the login reply as the statistic value.
        var num = ProxyUser.Instance.RecLogin.UserInfo.Skins.Count;
        ProxyUser.Instance.UserStatistics.AddHeadFrameStatistics(HeadFrameType.HaveSkinCount, num, false,false);
    }
}
