/*
 * Friend list and per-friend chat area. SetData receives the friend list, moves offline friends
 * behind online ones and builds one MyFriendItem row per friend, reusing, creating or destroying
 * rows as needed. Selecting a row through ChangeChatPanel highlights it, makes that friend current
 * (CurId), creates a ChatPanel for them on first use and replays the cached ProxyFriend messages
 * into it. Incoming messages arrive through OnChatMsg, which also creates panels when needed.
 * SendChat blocks further sends until SetItem confirms the pending one, and likes come back
 * through FriendLike.
 */
using UnityEngine;
using System.Collections.Generic;
using Hotfix_LT.UI;


public class MyFriendPanel : MonoBehaviour
{
    /// <summary>
    /// Row objects kept across refreshes; UpdateUI grows or shrinks this list to match the friend
    /// count.
    /// </summary>
    public List<MyFriendItem> MyFriendItemList = new List<MyFriendItem>();

    public UIGrid FriendRoot;
    public UILabel FriendOnlineLbl;

    /// <summary>
    /// One chat panel per friend user id, created on first selection or first message and not
    /// removed by this class.
    /// </summary>
    public Dictionary<int, ChatPanel> ChatPanelDic = new Dictionary<int, ChatPanel>();
    public Transform ChatPanelRoot;

    public GetTiLiPanel _GetTiLiPanel;

    public UIInput ChatContent;
    public UILabel ChatNameLbl;

    //好友列表
    private List<MyFriendInfo> _recFriendList;

    //可领取体力列表
    private RecFriendLikeList _recFriendLikeList;

    public GameObject ChatPanel;

    public Transform TopRoot;
    public Transform LeftRoot;
    public Transform RightRoot;

    /// <summary>
    /// User id of the friend whose chat is open; it marks the selected row, routes sends and
    /// decides which messages count as read.
    /// </summary>
    private int CurId;

    /// <summary>
    /// Recipient captured when a send starts, so the confirmed bubble goes to that friend even if
    /// CurId changes before SetItem runs.
    /// </summary>
    private int _pendingChatId;

    private HudFriend _manager;

    /// <summary>
    /// True while a send is waiting for confirmation; SendChat does nothing while it is set, and
    /// SetItem clears it.
    /// </summary>
    public bool IsOpenning;

    public void InitPosition()
    {
        ChatPanelRoot.localPosition = new Vector3(ChatPanelRoot.localPosition.x, 0, 0);
        // Resets the scroll position and clip offset to their top values; ChangeChatPanel and
        // SetItem do the same.
        ChatPanelRoot.GetComponent<UIPanel>().clipOffset = new Vector2(ChatPanelRoot.GetComponent<UIPanel>().clipOffset.x, -75.7f);
    }
    public void SetData(HudFriend _hud, List<MyFriendInfo> _RecFriendList)
    {
        _recFriendList = _RecFriendList;
        _manager = _hud;
        //好友列表排序
        for (int i = 0, max = _recFriendList.Count; i < max; i++)
        {
            if (!_recFriendList[i].FriendInfo.IsOnLine)
            {
                _recFriendList.Add(_recFriendList[i]);
                _recFriendList.RemoveAt(i--);
                max--;
            }
        }

        UpdateUI();
    }

    public void SetLikeData(RecFriendLikeList _RecFriendLikeList)
    {
        _recFriendLikeList = _RecFriendLikeList;
    }

    public void FriendLike(List<int> _id, int _result)
    {
        if (_result == 1)
        {
            for (int i = 0; i < MyFriendItemList.Count; i++)
            {
                if (_id.Contains(MyFriendItemList[i]._FriendInfo.UserId))
                {
                    MyFriendItemList[i].LikeCallBack();
                }
            }
        }
    }

    public void UpdateUI()
    {
        FriendOnlineLbl.text = "好友：" + Singleton<ProxyFriend>.Instance.GetOnLineUser().Count + "/" + _recFriendList.Count;
        // num is rows minus friends: zero or more means rows can be reused and the extras
        // destroyed, while a negative value means new rows are needed.
        int num = MyFriendItemList.Count - _recFriendList.Count;
        //好友总数小于等于当前预制体数
        if (num >= 0)
        {
            for (int i = 0, max = MyFriendItemList.Count; i < max; i++)
            {
                // The first friend-count rows get data. For example, 5 rows and 3 friends give num
                // 2, so rows 3 and 4 are destroyed, with i-- and max-- keeping the index on the
                // shifted list.
                if (i < max - num)
                {
                    MyFriendItemList[i].transform.parent = FriendRoot.transform;
                    MyFriendItemList[i].transform.localScale = Vector3.one;
                    MyFriendItemList[i].transform.localPosition = Vector3.zero;
                    MyFriendItemList[i].SetData(this, _recFriendList[i].FriendInfo, _recFriendList[i].IsLike, _recFriendList[i].FriendInfo.UserId == CurId);
                }
                else
                {
                    Destroy(MyFriendItemList[i].gameObject);
                    MyFriendItemList.RemoveAt(i--);
                    max--;
                }
            }
        }
        else
        {
            for (int i = 0, max = _recFriendList.Count; i < max; i++)
            {
                MyFriendItem item = null;
                // Indexes from the friend count plus num onward have no row yet. For example, 2
                // rows and 5 friends give num -3, so rows 2 to 4 are instantiated and appended.
                if (i > _recFriendList.Count + num - 1)
                {
                    item = Instantiate(PrefabLoader.Instance.MyFriendItem);
                    MyFriendItemList.Add(item);
                }
                else
                {
                    item = MyFriendItemList[i];
                }
                item.transform.parent = FriendRoot.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.SetData(this, _recFriendList[i].FriendInfo, _recFriendList[i].IsLike, _recFriendList[i].FriendInfo.UserId == CurId);
            }
        }

        // Asks the grid to lay the rows out again after reparenting.
        FriendRoot.repositionNow = true;

    }

    public void ChangeChatPanel(int userId)
    {
        // Only the chosen friend's row shows its highlight.
        for (int i = 0, max = MyFriendItemList.Count; i < max; i++)
        {
            if (MyFriendItemList[i]._FriendInfo.UserId == userId)
            {
                MyFriendItemList[i].SelectFx.gameObject.SetActive(true);
            }
            else
            {
                MyFriendItemList[i].SelectFx.gameObject.SetActive(false);
            }
        }

        ChatPanel.SetActive(true);
        // CurId is set before the replay below, so OnChatMsg treats the replayed messages as the
        // open conversation and marks them read.
        CurId = userId;
        //获取聊天对象
        for (int i = 0, max = _recFriendList.Count; i < max; i++)
        {
            if (_recFriendList[i].FriendInfo.UserId == userId)
            {
                ChatNameLbl.text = "与" + _recFriendList[i].FriendInfo.UserName + "交谈中";
            }
        }

        //当前不包含聊天窗口
        if (!ChatPanelDic.ContainsKey(userId))
        {
            //新创建chatpanel
            ChatPanel newItem = Instantiate(PrefabLoader.Instance.ChatPanel);
            newItem.transform.parent = ChatPanelRoot;
            newItem.transform.localScale = Vector3.one;
            newItem.transform.localPosition = Vector3.zero;
            newItem.Init(LeftRoot, RightRoot, TopRoot);

            // The panel is registered before the replay; otherwise OnChatMsg would build a second
            // panel for this id, and this Add would then throw on the duplicate key.
            ChatPanelDic.Add(userId, newItem);

            //刷新chatpanel
            if (Singleton<ProxyFriend>.Instance.FriendChatDic.ContainsKey(userId))
            {

                for (int i = 0, max = Singleton<ProxyFriend>.Instance.FriendChatDic[userId].Count; i < max; i++)
                {
                    // Cached messages are replayed without tweens.
                    OnChatMsg(userId, Singleton<ProxyFriend>.Instance.FriendChatDic[userId][i], false);
                }


            }

        }
        else//包含
        {
            if (Singleton<ProxyFriend>.Instance.FriendChatDic.ContainsKey(userId))
            {
                for (int i = 0, max = Singleton<ProxyFriend>.Instance.FriendChatDic[userId].Count; i < max; i++)
                {
                    // An existing panel already holds its messages, so only their read flags are
                    // updated, and only once the HUD reports it is initialized.
                    if (!Singleton<ProxyFriend>.Instance.FriendChatDic[userId][i].IsRead && _manager.GetIsInit())
                    {
                        Singleton<ProxyFriend>.Instance.FriendChatDic[userId][i].IsRead = true;
                    }

                }

            }

        }

        ShowChatPanel(userId);
        //打开好友聊天消息窗口
        Singleton<ProxyFriend>.Instance.ReqFriendChatAck(userId);

        ChatPanelRoot.localPosition = new Vector3(ChatPanelRoot.localPosition.x, 0, 0);
        ChatPanelRoot.GetComponent<UIPanel>().clipOffset = new Vector2(ChatPanelRoot.GetComponent<UIPanel>().clipOffset.x, -75.7f);


        // Red points are recounted after the read flags change.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    private void ShowChatPanel(int userId)
    {
        // Activates only the panel keyed by userId and hides every other panel.
        foreach (var item in ChatPanelDic)
        {
            if (item.Key == userId)
            {
                item.Value.gameObject.SetActive(true);
            }
            else
            {
                item.Value.gameObject.SetActive(false);
            }
        }
    }

    public void Invoke_GetTiLi()
    {
        _GetTiLiPanel.gameObject.SetActive(true);
        // Hands the like list stored by SetLikeData to the panel; the field is null if SetLikeData
        // has not been called.
        _GetTiLiPanel.SetData(_recFriendLikeList);
    }
    //一键赠送
    public void Invoke_AutoLike()
    {
        List<int> ids = new List<int>();
        for (int i = 0, max = _recFriendList.Count; i < max; i++)
        {
            if (!_recFriendList[i].IsLike)
            {
                ids.Add(_recFriendList[i].FriendInfo.UserId);
            }
        }

        // An empty list means every friend already has IsLike set, so a tip is shown and no
        // request is sent.
        if (ids.Count == 0)
        {
            //全部赠送过了
            HudTips.Instance.PlayTip("当前所有好友已经赠送");
            return;
        }
        //好友赠送
        Singleton<ProxyFriend>.Instance.ReqFriendLike(ids);

    }

    /// <summary>
    /// 好友消息弹幕
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="_info"></param>
    /// <param name="_isDotween"></param>
    public void OnChatMsg(int userId, FriendChatStruct _info, bool _isDotween = true)
    {
        // A message counts as read only when it belongs to the open conversation and the HUD is
        // initialized.
        if (!_info.IsRead && _manager.GetIsInit() && userId == CurId)
        {
            _info.IsRead = true;
        }

        if (!ChatPanelDic.ContainsKey(userId))
        {
            ChatPanel chatPanel = Instantiate(PrefabLoader.Instance.ChatPanel);
            chatPanel.transform.parent = ChatPanelRoot;
            chatPanel.transform.localScale = Vector3.one;
            chatPanel.transform.localPosition = Vector3.zero;
            ChatPanelDic.Add(userId, chatPanel);
            chatPanel.Init(LeftRoot, RightRoot, TopRoot);
            // Panels made for a friend who is not open stay hidden until that friend is selected.
            if (CurId != userId)
            {
                chatPanel.gameObject.SetActive(false);
            }
        }

        // IsSelf chooses the bubble type: the player's own bubble, or the friend's bubble, which
        // also takes the friend's info from ProxyFriend.
        if (_info.IsSelf)
        {
            MyChatItem myChatItem = Instantiate(PrefabLoader.Instance.MyChatItem);
            myChatItem.transform.localScale = Vector3.one;
            myChatItem.transform.localPosition = Vector3.zero;
            myChatItem.SetData(_info.Content, ChatItemType.MyChatMsg, false, 0, System.DateTime.UtcNow, ChatState.NoRec);
            ChatPanelDic[userId].SendMsg(myChatItem, _isDotween);
        }
        else
        {
            FriendChatItem friendChatItem = Instantiate(PrefabLoader.Instance.FriendChatItem);
            friendChatItem.transform.localScale = Vector3.one;
            friendChatItem.transform.localPosition = Vector3.zero;
            friendChatItem.SetData(_info.Content, Singleton<ProxyFriend>.Instance.GetFriendInfo(userId), ChatItemType.FriendChatMsg, false, 0, System.DateTime.UtcNow);
            ChatPanelDic[userId].SendMsg(friendChatItem, _isDotween);
        }
    }

    public void SendChat()
    {
        if (string.IsNullOrEmpty(ChatContent.value))
        {
            HudTips.Instance.PlayTip("输入内容不能为空");
            return;
        }

        if (Singleton<ProxyFriend>.Instance.GetFriendInfo(CurId) == null)
        {
            HudTips.Instance.PlayTip("与该玩家已解除好友关系，消息发送失败");
            return;
        }
        //好友聊天消息
        if (!IsOpenning)
        {
            // Post-increment takes the current InstanceId as this message's unique id and advances
            // the counter for the next send.
            int uniId = Singleton<ProxyFriend>.Instance.InstanceId++;
            _pendingChatId = CurId;
            Singleton<ProxyFriend>.Instance.ReqFriendChat(CurId, uniId, Singleton<ProxyFriend>.Instance.FilterMsg(ChatContent.value));
            IsOpenning = true;
        }
    }

    /// <summary>
    /// Called once a send is confirmed: adds the bubble to the recipient's panel, clears the
    /// input and frees the next send; the panel for that recipient must already exist.
    /// </summary>
    public void SetItem(int UniId, string _content)
    {
        ChatPanelRoot.localPosition = new Vector3(ChatPanelRoot.localPosition.x, 0, 0);
        ChatPanelRoot.GetComponent<UIPanel>().clipOffset = new Vector2(ChatPanelRoot.GetComponent<UIPanel>().clipOffset.x, -75.7f);
        //发送消息啊
        MyChatItem myChatItem = Instantiate(PrefabLoader.Instance.MyChatItem);
        myChatItem.transform.localScale = Vector3.one;
        myChatItem.transform.localPosition = Vector3.zero;
        myChatItem.SetData(_content, ChatItemType.MyChatMsg, false, 0, System.DateTime.UtcNow, ChatState.NoRec);
        // Stores the id received with the confirmation on the bubble.
        myChatItem.UniId = UniId;
        ChatPanelDic[_pendingChatId].SendMsg(myChatItem, true);

        // Clearing IsOpenning lets SendChat send again; the input is cleared only on confirmation,
        // so the pending text stays visible until then.
        IsOpenning = false;
        ChatContent.value = string.Empty;
    }

    public void OnInputChange()
    {
        MyFriendItem item = GetCurItem(CurId);

        // Cached unread messages are marked read, and red points recounted, only while the open
        // friend's row still shows a red point.
        if (item != null && item.RedPoint.RedPointObj.activeSelf)
        {
            if (Singleton<ProxyFriend>.Instance.FriendChatDic.ContainsKey(CurId))
            {
                for (int i = 0, max = Singleton<ProxyFriend>.Instance.FriendChatDic[CurId].Count; i < max; i++)
                {
                    if (!Singleton<ProxyFriend>.Instance.FriendChatDic[CurId][i].IsRead && _manager.GetIsInit())
                    {
                        Singleton<ProxyFriend>.Instance.FriendChatDic[CurId][i].IsRead = true;
                    }
                }
            }
            //好友所有消息全部已读
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());

        }
    }

    public MyFriendItem GetCurItem(int _id)
    {
        // Linear search by user id; returns null when no row matches.
        for (int i = 0, max = MyFriendItemList.Count; i < max; i++)
        {
            if (MyFriendItemList[i]._FriendInfo.UserId == _id)
            {
                return MyFriendItemList[i];
            }
        }
        return null;
    }
}
