/*
 * Runs the world chat HUD: on open it requests the friend black list over the socket, and on
 * success it selects the world chat tab. Tab clicks arrive through MainButton.OnGroupButtonClick,
 * build a single world ChatPanel under ChatPanelRoot on first use and replay the message history
 * stored on ProxyFriend. Incoming world messages and system announcements arrive through
 * BroadcastMsg and become chat item prefabs appended to that panel, skipping senders on the black
 * list. Sending goes through ProxyFriend behind a cooldown and the IsOpenning flag, and the
 * server's confirmation returns through OnSendSuccess. The click and receive paths create the
 * world panel when it is missing, while SetItem expects it to exist already.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;

public class HudChat : HudBase
{
	/// <summary>
	/// Tab buttons are indexed by ChatHudType value, so the list order must follow the enum order
	/// for SetData to highlight the right tab.
	/// </summary>
	public List<MainButton> _tabBtns;			
	public UIInput ChatContent;

    /// <summary>
    /// Holds one ChatPanel per chat type; only the WorldChat key is ever added, and ShowChatPanel
    /// toggles visibility across every entry.
    /// </summary>
    public Dictionary<ChatHudType, ChatPanel> ChatPanelDic = new Dictionary<ChatHudType, ChatPanel>();
    public Transform ChatPanelRoot;
    public Transform TopRoot;
    public Transform LeftRoot;          
    public Transform RightRoot;

    /// <summary>
    /// Keeps repeated AddListener calls from registering the broadcast handlers twice.
    /// </summary>
    private bool _isListener = false;

    /// <summary>
    /// True while a world chat send awaits its reply; SendChat sends nothing while it is set.
    /// </summary>
    public bool IsOpenning = false;

	public override void AddListener()
	{
        base.AddListener();
        MainButton.OnGroupButtonClick += OnButtonClick;  
        // The button click handler is re-added on every AddListener and removed in
        // ReleaseListener, but these three broadcast handlers are added once and removed only in
        // ReleaseSpecialListener, so chat messages keep reaching this HUD after ReleaseListener.
        if (!_isListener)
        {
            BroadcastMsg.Instance.AddListener<WorldChatStruct, bool>(MSG_HUD.REQ_SEND_WORLD_CHATMSG_NOTICE.ToString(), OnWorldChatMsg);
            BroadcastMsg.Instance.AddListener<SystemChatStruct, bool>(MSG_HUD.REQ_SEND_SYSTEM_GONGGAO.ToString(), OnSystemGongGao);
            BroadcastMsg.Instance.AddListener<int, string>(MSG_HUD.REQ_SEND_WORLD_CHATMSG.ToString(), OnSendSuccess);                      
            _isListener = true;
        }
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        MainButton.OnGroupButtonClick -= OnButtonClick;         
    }

    public override void ReleaseSpecialListener()
    {
        base.ReleaseSpecialListener();
        BroadcastMsg.Instance.ReleaseListener<WorldChatStruct, bool>(MSG_HUD.REQ_SEND_WORLD_CHATMSG_NOTICE.ToString(), OnWorldChatMsg);
        BroadcastMsg.Instance.ReleaseListener<SystemChatStruct, bool>(MSG_HUD.REQ_SEND_SYSTEM_GONGGAO.ToString(), OnSystemGongGao);
        BroadcastMsg.Instance.ReleaseListener<int, string>(MSG_HUD.REQ_SEND_WORLD_CHATMSG.ToString(), OnSendSuccess);
    }

    public override void Init1()
    {
        base.Init1();
        ReqWebSocket();
    }

    public override void ReqWebSocket()
    {
        base.ReqWebSocket();
        ReqFriendBlackList reqFriendBlackList = new ReqFriendBlackList();
        // The black list is fetched first because OnWorldChatMsg drops messages from senders found
        // in ProxyFriend.RecFriendBlackList.
        AddReqSocket(reqFriendBlackList);

        Request();
    }

    public override void RequestSocketSuccessCallback()
    {
        base.RequestSocketSuccessCallback();
        SetData(ChatHudType.WorldChat);
    }

    public override void RequestSocketFailedCallback(int errorResult)
    {
        base.RequestSocketFailedCallback(errorResult);
        // On failure the HUD closes itself, and if the manager already lists it as closing,
        // NotifyCloseHud is called so that close can complete.
        HudManager.Instance.CloseHud(HudType.HudChat);
        if (HudManager.Instance.ClosingHuds.ContainsKey(HudType) == true)
        {
            HudManager.Instance.NotifyCloseHud(this);
        }
    }

    /// <summary>
    /// Marks as selected only the tab whose index equals the enum value and deselects the rest,
    /// then calls UpdateUI.
    /// </summary>
    public void SetData(ChatHudType _type)
	{
		for(int i=0;i<_tabBtns.Count;i++)
		{
			if(i == (int)_type)
			{
				_tabBtns[i].Init(true);
			}
			else
			{
				_tabBtns[i].Init(false);
			}
		}
        UpdateUI();
    }

    /// <summary>
    /// Clicks from other button groups are ignored; for the world tab the first open builds the
    /// panel and replays history, and later opens only mark stored unread entries as read.
    /// </summary>
    public void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {		
		if(ButtonType == MainButton.MainButton_Type.Chat)
		{
            switch((ChatHudType)ID)
            {
                case ChatHudType.WorldChat:
                    {
                        if(!ChatPanelDic.ContainsKey(ChatHudType.WorldChat))
                        {
                            // The panel is parented, reset to unit scale and zero position, and
                            // registered in the dictionary before Init receives the three layout
                            // roots.
                            ChatPanel temp = Instantiate<ChatPanel>(PrefabLoader.Instance.ChatPanel);
                            temp.transform.parent = ChatPanelRoot;
                            temp.transform.localScale = Vector3.one;
                            temp.transform.localPosition = Vector3.zero;
                            ChatPanelDic.Add(ChatHudType.WorldChat, temp);
                            temp.Init(LeftRoot, RightRoot, TopRoot);

							DateTime _time = ServerTime.Instance.GetTime();

                            // Replays every stored message with the tween off (false): friend and
                            // own messages go to OnWorldChatMsg, and every other type is cast to
                            // SystemChatStruct and goes to OnSystemGongGao.
                            for (int i = 0; i < Singleton<ProxyFriend>.Instance.WorldChatMsgList.Count; i++)
							{
                                if (Singleton<ProxyFriend>.Instance.WorldChatMsgList[i].ChatItemType == ChatItemType.WorldFriendChatMsg ||
                                    Singleton<ProxyFriend>.Instance.WorldChatMsgList[i].ChatItemType == ChatItemType.WorldMyChatMsg)
								{
                                    OnWorldChatMsg((WorldChatStruct)Singleton<ProxyFriend>.Instance.WorldChatMsgList[i], false);
								}
								else
								{
                                    OnSystemGongGao((SystemChatStruct)Singleton<ProxyFriend>.Instance.WorldChatMsgList[i], false);
								}
							}
                        }
                        else
                        {
                            foreach (var item in Singleton<ProxyFriend>.Instance.WorldChatMsgList)
                            {
								// Entries of the WooldChat and GongGao types are marked read, but
								// only once the HUD has finished initialising (_init).
								if (item.ChatItemType == ChatItemType.WooldChat || item.ChatItemType == ChatItemType.GongGao)
								{
									SystemChatStruct _infoi = item as SystemChatStruct;
									if (!_infoi.IsRead)
									{
										if (_init == true)
										{
											_infoi.IsRead = true;
										}
									}									
								}
                            }


                        }
                        ShowChatPanel((ChatHudType)ID);
                        // Resets the root to y 3 and the clip offset y to -86.3, the same fixed
                        // scroll position SetItem applies after a send.
                        ChatPanelRoot.localPosition = new Vector3(ChatPanelRoot.localPosition.x, 3f, 0f);
                        ChatPanelRoot.GetComponent<UIPanel>().clipOffset = new Vector2(ChatPanelRoot.GetComponent<UIPanel>().clipOffset.x, -86.3f);
                        break;
                    }
                default:
                    // Any other tab ID returns here, so no red point update is broadcast for it.
                    return;
            }
            // Asks listeners to refresh red point indicators, since opening the tab may have
            // marked messages read.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
        }  
    }

    /// <summary>
    /// Activates only the panel stored under the given type and deactivates all others.
    /// </summary>
    private void ShowChatPanel(ChatHudType type)
    {
        foreach (var item in ChatPanelDic)
        {
            if (item.Key == type)
                item.Value.gameObject.SetActive(true);
            else
                item.Value.gameObject.SetActive(false);
        }
    }

    public void UpdateUI()
    {              
    }

    /// <summary>
    /// Returns early when a black list has been received and contains the sender's UserId;
    /// otherwise appends a MyChatItem for the player's own message or a FriendChatItem for anyone
    /// else, tweening unless _isDotween is false. Both items are stamped with DateTime.UtcNow at
    /// display time.
    /// </summary>
    public void OnWorldChatMsg(WorldChatStruct _info, bool _isDotween = true)
    {
        if (Singleton<ProxyFriend>.Instance.RecFriendBlackList != null)
        {
            for (int i = 0; i < Singleton<ProxyFriend>.Instance.RecFriendBlackList.FriendList.Count; i++)
            {
                if (Singleton<ProxyFriend>.Instance.RecFriendBlackList.FriendList[i].UserId == _info.RecWorldChatNotify.FriendInfo.UserId)
                {
                    return;
                }
            }
        }

        if (!ChatPanelDic.ContainsKey(ChatHudType.WorldChat))
        {
            ChatPanel temp = Instantiate<ChatPanel>(PrefabLoader.Instance.ChatPanel);
            temp.transform.parent = ChatPanelRoot;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            ChatPanelDic.Add(ChatHudType.WorldChat, temp);
            temp.Init(LeftRoot, RightRoot, TopRoot);
		}

        if (_info.IsSelf)
        {
			MyChatItem _item = Instantiate (PrefabLoader.Instance.MyChatItem);
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
			// Own messages arriving through the notice path start in ChatState.Rec, whereas
			// SetItem creates its item as NoRec until the confirmation marks it.
			_item.SetData (_info.RecWorldChatNotify.Content, ChatItemType.WorldMyChatMsg, false, 0, DateTime.UtcNow, ChatState.Rec);
            ChatPanelDic[ChatHudType.WorldChat].SendMsg(_item, _isDotween);
		}
        else
        {
            FriendChatItem _item = Instantiate(PrefabLoader.Instance.FriendChatItem);
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
            _item.SetData(_info.RecWorldChatNotify.Content, _info.RecWorldChatNotify.FriendInfo, ChatItemType.WorldFriendChatMsg, false, 0, DateTime.UtcNow);
            ChatPanelDic[ChatHudType.WorldChat].SendMsg(_item, _isDotween);
        }          
    }

	/// <summary>
	/// Marks the announcement read once the HUD is initialised, builds a SystemGongGaoItem from the
	/// broadcast notify and appends it to the world panel, creating that panel if needed.
	/// </summary>
	public void OnSystemGongGao(SystemChatStruct _info, bool _isDotween = true)
	{
        if (!_info.IsRead)
        {
            if (_init == true)
            {
                _info.IsRead = true;
            }
        }

        SystemGongGaoItem _item = Instantiate(PrefabLoader.Instance.SystemGongGaoItem);
        _item.transform.localScale = Vector3.one;
        _item.transform.localPosition = Vector3.zero;
        // The notify's Type number is cast to both SystemChatMsgType and ChatItemType, so the same
        // value is read through both enums.
        _item.SetData(_info.RecSystemBroadcastNotify.Content, (SystemChatMsgType)_info.RecSystemBroadcastNotify.Type, _info.RecSystemBroadcastNotify.IsTop,
                       (ChatItemType)_info.RecSystemBroadcastNotify.Type, _info.RecSystemBroadcastNotify.IsTop, _info.RecSystemBroadcastNotify.SetTopTime, _info.StartTime);

		if (!ChatPanelDic.ContainsKey(ChatHudType.WorldChat))
		{
			ChatPanel temp = Instantiate<ChatPanel>(PrefabLoader.Instance.ChatPanel);
			temp.transform.parent = ChatPanelRoot;
			temp.transform.localScale = Vector3.one;
			temp.transform.localPosition = Vector3.zero;
			ChatPanelDic.Add(ChatHudType.WorldChat, temp);
			temp.Init(LeftRoot, RightRoot, TopRoot);
		}
        ChatPanelDic[ChatHudType.WorldChat].SendMsg(_item, _isDotween);        
	}   

    public void SendChat()
    {
        // Empty input and an active cooldown each show a tip and stop the send; the remaining time
        // is truncated to whole seconds, so a FreeTime of 4.7 shows 4.
        if (string.IsNullOrEmpty(ChatContent.value))
        {
            HudTips.Instance.PlayTip("输入内容不能为空");
            return;
        }

        //聊天冷却中
        if (Singleton<ProxyFriend>.Instance.FreeTime > 0)
        {
            HudTips.Instance.PlayTip("发言冷却中，剩余时间:" + ((int)Singleton<ProxyFriend>.Instance.FreeTime).ToString() + "秒");
            return;
        }

        // IsOpenning blocks a second send until the server replies or the send fails.
        if (IsOpenning == false)
        {
            // Each send takes a fresh id through post-increment of ProxyFriend.InstanceId; the
            // same id comes back to OnSendSuccess and is used to find the item again. The content
            // is filtered before the request, and the callback clears IsOpenning.
            int uniID = Singleton<ProxyFriend>.Instance.InstanceId++;
            string _content = Singleton<ProxyFriend>.Instance.FilterMsg(ChatContent.value);
            Singleton<ProxyFriend>.Instance.ReqWorldChat(uniID, _content, () => IsOpenning = false);
            IsOpenning = true;        
        }
    }


    /// <summary>
    /// Adds the player's own message to the world panel as NoRec tagged with UniId, records
    /// LastChatTime from server time, clears IsOpenning and empties the input field. It indexes the
    /// world panel directly, so that panel must already exist.
    /// </summary>
    private void SetItem(int UniId, string _content)
    {
        ChatPanelRoot.localPosition = new Vector3(ChatPanelRoot.localPosition.x, 3f, 0f);       
        ChatPanelRoot.GetComponent<UIPanel>().clipOffset = new Vector2(ChatPanelRoot.GetComponent<UIPanel>().clipOffset.x, -86.3f);

        MyChatItem _item = Instantiate(PrefabLoader.Instance.MyChatItem);
        _item.transform.localScale = Vector3.one;
        _item.transform.localPosition = Vector3.zero;
        _item.SetData(_content, ChatItemType.WorldMyChatMsg, false, 0, DateTime.UtcNow, ChatState.NoRec);
        _item.UniId = UniId;
        ChatPanelDic[ChatHudType.WorldChat].SendMsg(_item);

        Singleton<ProxyFriend>.Instance.LastChatTime = ServerTime.Instance.GetTime();
        IsOpenning = false;
        ChatContent.value = string.Empty;          
    }

    /// <summary>
    /// SetItem runs first so the item tagged with _uniId is already in the panel when
    /// SetMyChatState is called with that id.
    /// </summary>
    public void OnSendSuccess(int _uniId, string _content)
    {
        SetItem(_uniId, _content);   
        ChatPanelDic[ChatHudType.WorldChat].SetMyChatState(_uniId);     
    }
}
