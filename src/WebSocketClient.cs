/*
 * Keeps one WebSocket connection to the game server, sends JSON requests and dispatches replies.
 * Send reads opc and u_id back out of each outgoing message and files its send time and callbacks
 * under that u_id. OnMessageReceived parses each reply into a concrete type chosen by opc,
 * broadcasts it, then runs and clears that u_id's success callback and timing entry. Update fails
 * requests older than OVERTIME, each new connection authenticates first, and a close or error
 * reopens at once.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using BestHTTP.WebSocket;
using Newtonsoft.Json;

public class WebSocketClient: Singleton<WebSocketClient>
{
	/// <summary>
	/// Null before the first Open and after each close or error, until Open replaces it.
	/// </summary>
	private WebSocket webSocket;
	/// <summary>
	/// Seconds that Update has added up since its last timeout sweep.
	/// </summary>
	private float timer;
	/// <summary>
	/// Age in seconds at which Update's sweep counts an unanswered request as failed.
	/// </summary>
	public const float OVERTIME = 3f;
	private string devAddress = "ws://203.0.113.10:18888";
	private string prdAddress = "ws://game.example:18888";
	private string logStr = string.Empty;
	/// <summary>
	/// Success callbacks keyed by u_id; a matching reply runs the entry and removes it.
	/// </summary>
	private Dictionary<int, Callback> SuccessCallbackDic = new Dictionary<int, Callback>();
	/// <summary>
	/// Failure callbacks keyed by u_id; every call in this class passes 0.
	/// </summary>
	private Dictionary<int, Action<int>> FailedCallbackDic = new Dictionary<int, Action<int>>();
	/// <summary>
	/// Send time of each tracked request by u_id, from ServerTime; a reply or a timeout sweep
	/// removes it.
	/// </summary>
	public Dictionary<int,DateTime> RequestDic = new Dictionary<int, DateTime>();

	public bool IsOpen(){
		return webSocket != null && webSocket.IsOpen;
	}

	/// <summary>
	/// Each assignment is also logged through PGDebug.LogError, so connection events and every
	/// received message appear in the error log.
	/// </summary>
	public string LogStr
	{
		get
		{
			return this.logStr;
		}
		set
		{
			this.logStr = value;
			PG.PGDebug.LogError(logStr);
		}
	}

	public override void Init(){
		base.Init();
	}

	/// <summary>
	/// Does nothing while a socket exists, so repeated calls cannot start a second connection;
	/// OnClosed and OnError clear the field first so that they can reconnect.
	/// </summary>
	public void Open(){
		if (webSocket == null){
			// create the WebSocket instance
			webSocket = new WebSocket(new Uri(ServerPathTool.ToGameServerHost(ConfigManager.Instance.PRD ? prdAddress : devAddress)));
			if (BestHTTP.HTTPManager.Proxy != null)
				webSocket.InternalRequest.Proxy = new BestHTTP.HTTPProxy(BestHTTP.HTTPManager.Proxy.Address, BestHTTP.HTTPManager.Proxy.Credentials, false);
			// Subscribe to the WS events
			webSocket.OnOpen += OnOpen;
			webSocket.OnMessage += OnMessageReceived;
			webSocket.OnClosed += OnClosed;
			webSocket.OnError += OnError;
			// Start connecting to the server
			webSocket.Open();
			this.LogStr = "Opening Web Socket...\n";
		}
	}

	/// <summary>
	/// Acts only while the socket is open; otherwise it shows a network tip and stores nothing, so
	/// neither callback ever fires. msgToSend must be JSON with the WebSocketMsgBase fields,
	/// because it is parsed back to read opc and u_id.
	/// </summary>
	public void Send(string msgToSend,Callback reqSuccessCallback = null,Action<int> reqFailedCallback = null){
		if(webSocket != null && webSocket.IsOpen){
			WebSocketMsgBase baseMsg = JsonConvert.DeserializeObject<WebSocketMsgBase>(msgToSend);
			// System broadcast sends are not timed, so Update never fails them; their callbacks
			// are still stored below.
			if (baseMsg.opc != WEBSOCKET_MSG_TYPE.ReqSystemBroadcast)
			{
				if (RequestDic.ContainsKey(baseMsg.u_id))
				{
					RequestDic[baseMsg.u_id] = ServerTime.Instance.GetTime(true);
				}
				else
				{
					RequestDic.Add(baseMsg.u_id, ServerTime.Instance.GetTime(true));
				}
			}

			if (reqSuccessCallback != null){
				if (SuccessCallbackDic.ContainsKey(baseMsg.u_id))
				{
					SuccessCallbackDic[baseMsg.u_id] = reqSuccessCallback;
				}
				else
				{
					SuccessCallbackDic.Add(baseMsg.u_id, reqSuccessCallback);
				}
			}
			if (reqFailedCallback != null){
				if (FailedCallbackDic.ContainsKey(baseMsg.u_id))
				{
					FailedCallbackDic[baseMsg.u_id] =reqFailedCallback;
				}
				else
				{
					FailedCallbackDic.Add(baseMsg.u_id, reqFailedCallback);
				}
			}
			webSocket.Send(msgToSend);
		}else{
			HudTips.Instance.PlayTip("网络异常,请调整网络再重新开始",1.0f,0f,false);
		}
	}

	/// <summary>
	/// Expects a call every frame, since it adds Time.deltaTime, and sweeps once the total reaches
	/// 1 second. A request sent at t=10.0 is still under OVERTIME at the sweeps near 11 and 12 and
	/// fails at the one near 13, so a timeout shows 3 to about 4 seconds after sending.
	/// </summary>
	public void Update(){
		timer += UnityEngine.Time.deltaTime;
		if (timer >= 1f)
		{
			// Expired ids are collected and removed after the loop because removing from a
			// Dictionary while enumerating it throws.
			List<int> idLimits = new List<int>();
			foreach (var item in RequestDic)
			{
				if ((ServerTime.Instance.GetTime(true) - item.Value).TotalSeconds >= OVERTIME)
				{
					idLimits.Add(item.Key);
					if (FailedCallbackDic.ContainsKey (item.Key)) {
						// The failure callback runs but stays in FailedCallbackDic; only the
						// timing entry is dropped.
						FailedCallbackDic [item.Key](0);	
					}
					HudTips.Instance.PlayTip("网络异常,请调整网络再试",1.0f,0f,false);
				}
			}
			for (int ii = 0, length = idLimits.Count; ii < length; ii += 1)
			{
				RequestDic.Remove(idLimits[ii]);
			}
			this.timer = 0;
		}
	}

	/// <summary>
	/// Needs an existing socket, since webSocket is not checked for null here. Code 1000 is the
	/// WebSocket normal closure, and OnClosed then opens a new connection straight away.
	/// </summary>
	public void Close(){
		webSocket.Close(1000, "Bye!");
	}

	#region WebSocket Event Handlers

	/// <summary>
	/// Called when the web socket is open, and we are ready to send and receive data
	/// </summary>
	void OnOpen(WebSocket ws)
	{
		// Authentication is the first message on every connection, including each reconnect, and
		// Send accepts it because the socket is now open.
		this.LogStr = string.Format("-WebSocket Open!\n");
		ReqUserAuthentication _ReqUserAuthentication = new ReqUserAuthentication ();
		_ReqUserAuthentication.UserId = ProxyUser.Instance.UserId;
		_ReqUserAuthentication.PassWord = ProxyUser.Instance.NetworkKey;
		_ReqUserAuthentication.Request ();
	}

	/// <summary>
	/// Called when we received a text message from the server
	/// </summary>
	void OnMessageReceived(WebSocket ws, string message)
	{
		this.LogStr = string.Format("-Message received: {0}\n", message);
		// An empty message shows a tip and fires no callback; a request waiting on it fails later
		// in Update.
		if (string.IsNullOrEmpty(message))
		{
			HudTips.Instance.PlayTip("网络异常,请调整网络再重新开始",1.0f,0f,false);
			return;
		}
		// This first pass reads only the shared opc and u_id, and the branches below parse the
		// same text into the concrete type. An opc with no branch keeps this base object and is
		// broadcast with just those fields.
		WebSocketMsgBase baseMsg = JsonConvert.DeserializeObject<WebSocketMsgBase>(message);
		try {
			if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendList){
				baseMsg = JsonConvert.DeserializeObject<RecFriendList>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecUserAuthentication){
				baseMsg = JsonConvert.DeserializeObject<RecUserAuthentication>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendBlackList){
				baseMsg = JsonConvert.DeserializeObject<RecFriendBlackList>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendApplyList){
				baseMsg = JsonConvert.DeserializeObject<RecFriendApplyList>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendRecommend){
				baseMsg = JsonConvert.DeserializeObject<RecFriendRecommendList>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendLikeList){
				baseMsg = JsonConvert.DeserializeObject<RecFriendLikeList>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendAdd){
				baseMsg = JsonConvert.DeserializeObject<RecFriendAdd>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendAddNotify){
				baseMsg = JsonConvert.DeserializeObject<RecFriendAddNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendFind){
				baseMsg = JsonConvert.DeserializeObject<RecFriendFind>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecAgreeFriend){
				baseMsg = JsonConvert.DeserializeObject<RecAgreeFriend>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecAgreeFriendNotify){
				baseMsg = JsonConvert.DeserializeObject<RecAgreeFriendNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecDisAgreeFriend){
				baseMsg = JsonConvert.DeserializeObject<RecDisAgreeFriend>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecDisAgreeFriendNotify){
				baseMsg = JsonConvert.DeserializeObject<RecDisAgreeFriendNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendLike){
				baseMsg = JsonConvert.DeserializeObject<RecFriendLike>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendLikeNotify){
				baseMsg = JsonConvert.DeserializeObject<RecFriendLikeNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecGetTiLi){
				baseMsg = JsonConvert.DeserializeObject<RecGetFriendTiLi>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendChatNotify){
				baseMsg = JsonConvert.DeserializeObject<RecFriendChatNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendChat){
				baseMsg = JsonConvert.DeserializeObject<RecFriendChat>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecOnLineNotify){
				baseMsg = JsonConvert.DeserializeObject<RecOnLineNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecDownLineNotify){
				baseMsg = JsonConvert.DeserializeObject<RecDownLineNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecWorldChat){
				baseMsg = JsonConvert.DeserializeObject<RecWorldChat>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecWorldChatNotify){
				baseMsg = JsonConvert.DeserializeObject<RecWorldChatNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecSystemBroadcastNotify){
				baseMsg = JsonConvert.DeserializeObject<RecSystemBroadcastNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecPullFriendBlack){
				baseMsg = JsonConvert.DeserializeObject<RecPullFriendBlack>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecPushFriendBlack){
				baseMsg = JsonConvert.DeserializeObject<RecPushFriendBlack>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendBlackList){
				baseMsg = JsonConvert.DeserializeObject<RecFriendBlackList>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendDel){
				baseMsg = JsonConvert.DeserializeObject<RecFriendDel>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendDelNotify){
				baseMsg = JsonConvert.DeserializeObject<RecFriendDelNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecFriendChatOffLineNotify){
				baseMsg = JsonConvert.DeserializeObject<RecFriendChatOffLineNotify>(message);
			}else if (baseMsg.opc == WEBSOCKET_MSG_TYPE.RecWorldBroadCast){
				baseMsg = JsonConvert.DeserializeObject<RecWorldBroadCastTips>(message);
			}
			// Listeners registered under the opc name are notified before the success callback for
			// the same u_id runs.
			if (baseMsg != null){
				baseMsg.Broadcast();
				// Pairing relies on the reply carrying the request's u_id; a reply whose u_id has
				// no entry is only broadcast.
				if (SuccessCallbackDic.ContainsKey (baseMsg.u_id)) {
					SuccessCallbackDic [baseMsg.u_id] ();
					SuccessCallbackDic.Remove (baseMsg.u_id);
				}
				// Dropping the timing entry keeps Update from later reporting this request as
				// timed out.
				if (RequestDic.ContainsKey (baseMsg.u_id)) {
					RequestDic.Remove (baseMsg.u_id);
				}
			}else{
				HudTips.Instance.PlayTip("网络异常,请调整网络再重新开始",1.0f,0f,false);
				if (FailedCallbackDic.ContainsKey (baseMsg.u_id)) {
					FailedCallbackDic [baseMsg.u_id] (0);
					FailedCallbackDic.Remove (baseMsg.u_id);
				}
			}
		} catch(Exception e) {
			// Reached by an exception from the concrete parse, from a Broadcast listener or from
			// the success callback; the failure callback runs but is not removed.
			PG.PGDebug.LogError(baseMsg.opc +" : " + "web端解析异常:"+e);
			HudTips.Instance.PlayTip("网络异常,请调整网络再重新开始",1.0f,0f,false);
			if (FailedCallbackDic.ContainsKey (baseMsg.u_id)) {
				FailedCallbackDic [baseMsg.u_id] (0);
			}
		}
	}

	/// <summary>
	/// Called when the web socket closed
	/// </summary>
	void OnClosed(WebSocket ws, UInt16 code, string message)
	{
		// Clearing the field lets Open build a new socket; reconnection starts immediately, with
		// no delay or retry limit.
		this.LogStr = string.Format("-WebSocket closed! Code: {0} Message: {1}\n", code, message);
		this.webSocket = null;
		Open ();
	}

	/// <summary>
	/// Called when an error occured on client side
	/// </summary>
	void OnError(WebSocket ws, Exception ex)
	{
		// The server status and message are used only when ex is null; when there is an exception,
		// only its Message is logged.
		string errorMsg = string.Empty;
		if (ws.InternalRequest.Response != null)
			errorMsg = string.Format("Status Code from Server: {0} and Message: {1}", ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message);

		this.LogStr = string.Format("-An error occured: {0}\n", (ex != null ? ex.Message : "Unknown Error " + errorMsg));
		this.webSocket = null;
		Open ();
	}
	#endregion
}
