/*
 * Common shape of every WebSocket message: opc and u_id route replies, pv travels with each
 * message, and the two callbacks are marked NonSerialized so they stay out of the JSON. Request
 * serializes the object via CreateRequest and hands it to WebSocketClient.Send, and Broadcast
 * publishes a received message under opc's name.
 */
using Newtonsoft.Json;
using System;

public class WebSocketMsgBase
{
	public WEBSOCKET_MSG_TYPE opc;
	public int u_id;

	[NonSerialized]
	public Callback ReqSuccessCallback;
	[NonSerialized]
	public Action<int> ReqFailedCallback;
	public string pv = "01";
	public WebSocketMsgBase () { }

	public virtual void Request()
	{
		Singleton<WebSocketClient>.Instance.Send(this.CreateRequest(),ReqSuccessCallback,ReqFailedCallback);
	}

	public string CreateRequest()
	{
		// The post-increment takes the counter's current value and then advances it: with
		// InstanceId 5 this message gets u_id 5 and the counter becomes 6.
		this.u_id = Singleton<ProxyFriend>.Instance.InstanceId++;
		return JsonConvert.SerializeObject(this);
	}

	public virtual void Broadcast()
	{
		global::Broadcast.BroadcastMsg.Instance.Broadcast<WebSocketMsgBase>(opc.ToString(), this);
	}
}
