/*
 * Runs the friends HUD, which swaps between four sub-panels: friend list, add friend, applications
 * and black list. Init1 positions the friend panel and sends five list requests over the socket
 * together; success selects the friend list tab, and failure closes the HUD. Each GET_* and like
 * broadcast passes the response stored on ProxyFriend to the panel that shows it, and tab clicks
 * choose the active panel. The two friend chat subscriptions are added once, survive
 * ReleaseListener and are removed only in ReleaseSpecialListener.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class HudFriend : HudBase
{
	/// <summary>
	/// Tab buttons are indexed by FriendHudType value, so the list order must follow the enum
	/// order.
	/// </summary>
	public List<MainButton> _tabBtns;			
	public MyFriendPanel _MyFriendPanel;		
	public AddFriendPanel _AddFriendPanel;
	public FriendBlackPanel _FriendBlackPanel;    
	public FriendApplyPanel _FriendApplyPanel;	
    
    /// <summary>
    /// Keeps repeated AddListener calls from adding the two chat handlers twice.
    /// </summary>
    private bool _isListener = false;

	public override void Init1()
	{
		base.Init1();
		_MyFriendPanel.InitPosition();
        ReqWebSocket();
	}

    public override void ReqWebSocket()
    {
        base.ReqWebSocket();

        ReqFriendList reqFriendList = new ReqFriendList();
        ReqFriendRecommendList reqFriendRecommendList = new ReqFriendRecommendList(); 
        ReqFriendApplyList reqFriendApplyList = new ReqFriendApplyList();
        ReqFriendBlackList reqFriendBlackList = new ReqFriendBlackList();
        ReqFriendLikeList reqFriendLikeList = new ReqFriendLikeList();

        // All five requests are queued and then sent by a single Request call.
        AddReqSocket(reqFriendList, reqFriendRecommendList, reqFriendApplyList, reqFriendBlackList, reqFriendLikeList);
       
        Request();
    }

    public override void RequestSocketSuccessCallback()
    {
        base.RequestSocketSuccessCallback();
		SetData(FriendHudType.FriendList);    
    }

	public override void RequestSocketFailedCallback(int errorResult)
	{
		base.RequestSocketFailedCallback (errorResult);
        // On failure the HUD closes itself and, if the manager lists it as closing, notifies the
        // manager so that close can complete.
        HudManager.Instance.CloseHud(HudType.HudFriend);
        if (HudManager.Instance.ClosingHuds.ContainsKey(HudType) == true)
        {
            HudManager.Instance.NotifyCloseHud(this);
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        MainButton.OnGroupButtonClick += OnButtonClick;                      
        // These data handlers are re-added on every AddListener and all removed again in
        // ReleaseListener.
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_FRIENDLIST.ToString(), OnGetFriendList);
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_FRIENDRECOMMENDLIST.ToString(), OnGetFriendRecommendList);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.FIND_FRIEND_INFO.ToString(), OnFindFriendInfo);
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_FRIENDAPPLYLIST.ToString(), OnFindFriendApply);       
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_FRIENDBLACKLIST.ToString(), OnFindFriendBlackList);
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_FRIENDLIKELIST.ToString(), OnFindFriendLikeList);
        BroadcastMsg.Instance.AddListener<int, List<int>>(MSG_HUD.REQ_FRIEND_LIKE.ToString(), OnRecLikeFriend);
        if (!_isListener)
        {
            BroadcastMsg.Instance.AddListener<int, int, string>(MSG_HUD.REQ_SEND_CHATMSG_SUCCESS.ToString(), OnMyChatMsg);
            BroadcastMsg.Instance.AddListener<int, FriendChatStruct>(MSG_HUD.REQ_SEND_FRIEND_CHATMSG.ToString(), OnChatMsg);
            _isListener = true;
        }
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();      
        MainButton.OnGroupButtonClick -= OnButtonClick;       
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_FRIENDLIST.ToString(), OnGetFriendList);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_FRIENDRECOMMENDLIST.ToString(), OnGetFriendRecommendList);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.FIND_FRIEND_INFO.ToString(), OnFindFriendInfo);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_FRIENDAPPLYLIST.ToString(), OnFindFriendApply);       
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_FRIENDBLACKLIST.ToString(), OnFindFriendBlackList);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_FRIENDLIKELIST.ToString(), OnFindFriendLikeList);
        BroadcastMsg.Instance.ReleaseListener<int, List<int>>(MSG_HUD.REQ_FRIEND_LIKE.ToString(), OnRecLikeFriend);
    }

    public override void ReleaseSpecialListener()
    {
        base.ReleaseSpecialListener();       
        BroadcastMsg.Instance.ReleaseListener<int, int, string>(MSG_HUD.REQ_SEND_CHATMSG_SUCCESS.ToString(), OnMyChatMsg);
        BroadcastMsg.Instance.ReleaseListener<int, FriendChatStruct>(MSG_HUD.REQ_SEND_FRIEND_CHATMSG.ToString(), OnChatMsg);
    }

    /// <summary>
    /// Marks as selected only the tab whose index equals the enum value; which panel is visible is
    /// left to OnButtonClick.
    /// </summary>
    public void SetData(FriendHudType _type)
	{		
		for(int i=0;i<_tabBtns.Count;i++)
		{
			if (i == (int)_type)
			{
				_tabBtns[i].Init(true);
			}
			else
			{
				_tabBtns[i].Init(false);
			}
		}		   	
	}

    /// <summary>
    /// Only Friend group clicks are handled, and an ID outside the four cases leaves the panels
    /// unchanged.
    /// </summary>
    public void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {		
		if(ButtonType == MainButton.MainButton_Type.Friend)
		{
            switch((FriendHudType)ID)
            {
                case FriendHudType.FriendList:			
                    SetUI(true, false, false, false);			
				    break;			
                case FriendHudType.FriendAdd:			
                    SetUI(false, true, false, false);			
				    break;	
                case FriendHudType.FriendApply:			
                    // SetUI takes the black list flag before the apply flag, so the apply tab
                    // passes true in the last position.
                    SetUI(false, false, false, true);			
				    break;	
                case FriendHudType.BlackList:			
                    SetUI(false, false, true, false);			
				    break;
            }
        }  
    }

    /// <summary>
    /// Sets each of the four panels active or inactive, so any combination of flags can be shown at
    /// once.
    /// </summary>
    private void SetUI(bool showMyFriend, bool showAddFriend, bool showBlack, bool showApply)
    {	          
        _MyFriendPanel.gameObject.SetActive(showMyFriend);
        _AddFriendPanel.gameObject.SetActive(showAddFriend);
        _FriendBlackPanel.gameObject.SetActive(showBlack);
        _FriendApplyPanel.gameObject.SetActive(showApply);
    }

    public void OnGetFriendList()
    {
        // Handlers read the latest response stored on ProxyFriend rather than a broadcast payload;
        // this one also gives MyFriendPanel a reference to this HUD.
        _MyFriendPanel.SetData(this, Singleton<ProxyFriend>.Instance.RecFriendList.FriendList);       
    }

    public void OnGetFriendRecommendList()
    {
        _AddFriendPanel.SetData(Singleton<ProxyFriend>.Instance.RecFriendRecommendList.FriendList);
    }

    public void OnFindFriendInfo(int result)
    {
        // The find result code is passed along with the found friend's info so the panel can react
        // to it.
        _AddFriendPanel.SetFindFriendInfo(Singleton<ProxyFriend>.Instance.RecFriendFind.FriendInfo, result);        
    }

    public void OnFindFriendApply()
    {
        _FriendApplyPanel.SetData(Singleton<ProxyFriend>.Instance.RecFriendApplyList.FriendList);
    }
    
    public void OnFindFriendBlackList()
    {
        _FriendBlackPanel.SetData(Singleton<ProxyFriend>.Instance.RecFriendBlackList.FriendList);
    }

    public void OnFindFriendLikeList()
    {
        _MyFriendPanel.SetLikeData(Singleton<ProxyFriend>.Instance.RecFriendLikeList);
    }

    public void OnRecLikeFriend(int _result, List<int> _id)
    {
        // Forwards the like result code together with the ids of the liked players.
        _MyFriendPanel.FriendLike(_id, _result);
    }

    public void OnChatMsg(int userId, FriendChatStruct _info)
    {
        // Chat messages are routed by userId to MyFriendPanel, which owns the per-friend chat
        // panels.
        _MyFriendPanel.OnChatMsg(userId, _info);
    }

    public void OnMyChatMsg(int userId, int _UniId, string _content)
    {
        // The panel adds the item tagged with _UniId first, then the chat panel keyed by userId
        // marks that same id, so a chat panel for userId must already exist.
        _MyFriendPanel.SetItem(_UniId, _content);
        _MyFriendPanel.ChatPanelDic[userId].SetMyChatState(_UniId);
    }

    /// <summary>
    /// Exposes the base class's _init flag, the initialisation state that MyFriendPanel can check
    /// through the HUD it receives.
    /// </summary>
    public bool GetIsInit()
    {
        return _init;
    }
}
