/*
 * Handles login-side socket messages. It stores the received server list, closes the sender and
 * then announces success. It records whether the game-server login succeeded and shows a tip for
 * each known failure code. It turns incoming horn broadcasts into queued tips, sends horn
 * requests, and keeps the latest message per socket type through UpdateMsg. AddListener must run
 * before the handlers receive anything, and ReleaseListener removes the same handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
using PG;

public partial class ProxySocket : ProxyBase
{
    static ProxySocket _instance;
    public RecServerList ServerList;
    public ServerInfo CurServerInfo;
    public int UserId;
    public bool LoginGameServerSuccess;
   
    //服务器在封包阀值触发发送超时数据的特殊类型
    //客户端更新的时候只保留最新的，这里就是个proxysocket管理
    public Dictionary<SOCKET_MSG_TYPE, SocketMsgBase> msgs = new Dictionary<SOCKET_MSG_TYPE, SocketMsgBase>();

    /// <summary>
    /// Created on first access unless AddListener has already run; in that case the instance that
    /// registered the listeners is returned.
    /// </summary>
    public static ProxySocket Instance
    {
        get { if (_instance == null) _instance = new ProxySocket(); return _instance; }
    }

    public override void AddListener()
    {
        // Assigning this makes Instance return the object whose handlers are subscribed, even if
        // that object was not created through Instance.
        _instance = this;
        BroadcastMsg.Instance.AddListener<RecLoginResult>(SOCKET_MSG_TYPE.REC_LOGIN_RESULT.ToString(), RecLoginResult);
        BroadcastMsg.Instance.AddListener<RecServerList>(SOCKET_MSG_TYPE.REC_SERVER_LIST.ToString(), RecServerList);
        BroadcastMsg.Instance.AddListener<RecLoginGameServerResult>(SOCKET_MSG_TYPE.REC_LOGIN_GAME_SERVER_RESULT.ToString(), RecLoginGameServerResult);
        BroadcastMsg.Instance.AddListener<RecPing>(SOCKET_MSG_TYPE.REC_PING.ToString(), PingTime);
        BroadcastMsg.Instance.AddListener<RecBroadcastHorn>(SOCKET_MSG_TYPE.REC_BROADCAST_HORN.ToString(), OnBroadcastHorn);
    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecLoginResult>(SOCKET_MSG_TYPE.REC_LOGIN_RESULT.ToString(), RecLoginResult);
        BroadcastMsg.Instance.ReleaseListener<RecServerList>(SOCKET_MSG_TYPE.REC_SERVER_LIST.ToString(), RecServerList);
        BroadcastMsg.Instance.ReleaseListener<RecLoginGameServerResult>(SOCKET_MSG_TYPE.REC_LOGIN_GAME_SERVER_RESULT.ToString(), RecLoginGameServerResult);
        BroadcastMsg.Instance.ReleaseListener<RecPing>(SOCKET_MSG_TYPE.REC_PING.ToString(), PingTime);
        BroadcastMsg.Instance.ReleaseListener<RecBroadcastHorn>(SOCKET_MSG_TYPE.REC_BROADCAST_HORN.ToString(), OnBroadcastHorn);
    }

    #region rec登录
    void RecLoginResult(RecLoginResult msg)
    {
        if (msg.LoginFlag != 0 )
        {
        }
    }
    #endregion

    #region rec获取服务器列表
    void RecServerList(RecServerList msg)
    {
        // The whole message is kept as the server list, and the sending connection is closed
        // before listeners are told the info arrived.
        ServerList = msg;
        NetSendToServer.Close();
        BroadcastMsg.Instance.Broadcast(LOGIN_MSG.GET_SERVER_INFO_SUCCESS.ToString());
    }
    #endregion

    #region rec登录游戏服务器
    void RecLoginGameServerResult(RecLoginGameServerResult msg)
    {
        // Codes 0 to 4 are handled; any other code leaves LoginGameServerSuccess at its previous
        // value and shows no tip.
        if (msg.ResultFlag == 0)//成功
        {
            PGDebug.LogError("Login Game Server Success");
            LoginGameServerSuccess = true;
        }
        else if (msg.ResultFlag == 1)//失败
        {
            // Each failure code from 1 to 4 shows its own tip text through OPEN_TIPS and clears
            // the success flag.
            BroadcastMsg.Instance.Broadcast<string>(SOCKET_HUD_MSG.OPEN_TIPS.ToString(), "读取数据库玩家数据失败");
            LoginGameServerSuccess = false;
        }
        else if (msg.ResultFlag == 2)//失败
        {
            BroadcastMsg.Instance.Broadcast<string>(SOCKET_HUD_MSG.OPEN_TIPS.ToString(), "没有连接数据库，无法读取玩家数据");
            LoginGameServerSuccess = false;
        }
        else if (msg.ResultFlag == 3)//失败
        {
            BroadcastMsg.Instance.Broadcast<string>(SOCKET_HUD_MSG.OPEN_TIPS.ToString(), "登录超时");
            LoginGameServerSuccess = false;
        }
        //多地登录时一个账号不能有两个玩家在线，结果转换
        else if (msg.ResultFlag == 4)//失败
        {
            BroadcastMsg.Instance.Broadcast<string>(SOCKET_HUD_MSG.OPEN_TIPS.ToString(), "有玩家在登录，这时玩家不能登录");
            LoginGameServerSuccess = false;
        }
    }
    #endregion
    /// <summary>
    /// Keeps one message per type: the first of a type is added and logged, and later ones
    /// overwrite it, e.g. two messages of the same type leave only the second in msgs.
    /// </summary>
    public void UpdateMsg(SocketMsgBase msg)
    {
        if (!msgs.ContainsKey(msg.MsgType))
        {
            msgs.Add(msg.MsgType, msg);
            PGDebug.LogError("---------add----------" + msg.MsgType);
        }
        else
        {
            msgs[msg.MsgType] = msg;
        }
    }

    #region ping时间
    void PingTime(RecPing recPing)
    {
    }
    #endregion

    /// <summary>
    /// The arguments are copied into the request one to one and sent as REQ_BROADCAST_HORN.
    /// </summary>
    public void ReqHorn(int hornType, int serverID, string content, int showTimes,int intervalTime)
    {
        ReqBroadcastHorn reqBroadcastHorn = new ReqBroadcastHorn();
        reqBroadcastHorn.HornType = hornType;
        reqBroadcastHorn.ShowTimes = showTimes; 
        reqBroadcastHorn.IntervalTime = intervalTime;
        reqBroadcastHorn.ServerId = serverID;
        reqBroadcastHorn.Content = content;
        NetSendToServer.SendToServer(SOCKET_MSG_TYPE.REQ_BROADCAST_HORN, reqBroadcastHorn);

    }
    private void OnBroadcastHorn(RecBroadcastHorn msg)
    {
        // The horn type number is cast directly to the tip priority, so the horn types must match
        // the BroadcastTipPriority numbering.
        BroadcastTip broadcastTip = new BroadcastTip(msg.Content, (BroadcastTipPriority)msg.HornType, msg.ShowTimes,msg.IntervalTime);
        Singleton<BroadcastTipsManager>.Instance.AddTip(broadcastTip);
    
    }
    
}
