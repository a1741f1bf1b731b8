/*
 * Opens the game socket and keeps it alive. ConnectSocket starts a connection to the configured
 * server when an address exists, and on success ConnectResult sends a user-info request. Once
 * _connectResult is true, Update runs the reconnect logic each frame: a dropped connection starts
 * a reconnect, a live connection resets the reconnect state, and a reconnect still pending after
 * 10 seconds is retried.
 */
using UnityEngine;
using System.Security.Cryptography;

public class SocketLoginScript
{
    private bool _connectResult;
    /// <summary>
    /// 是否已经启动连接过程
    /// </summary>
    private bool _startConnect = false;

    /// <summary>
    /// 是否在重连中
    /// </summary>
    private bool _reConnecting = false;

    /// <summary>
    /// 重连计时器
    /// </summary>
    private float _reConnectTiming = 0.0f;

    public void ConnectSocket()
    {
        string ipStr = string.Empty;
        int portNum = 0;
        Singleton<ServerPathTool>.Instance.GetServerIPAndPort(out ipStr, out portNum);

        // Nothing is started when there is no server address or a result is already recorded.
        if (!string.IsNullOrEmpty(ipStr) && !_connectResult)
        {
            NetSendToServer.Start(ipStr, portNum, ConnectResult);
        }

        GameRunningData.Instance.Invoke("FirstConnectSocket", 3);
    }

    public void FirstConnectSocket()
    {
        _connectResult = true;
    }

    void ConnectResult()
    {
        _connectResult = true;

        ReqUserInfo reqUserInfo = new ReqUserInfo();
        reqUserInfo.UserId = ProxyUser.Instance.UserId;
        reqUserInfo.ServerId = ProxyUser.Instance.ServerId;
        reqUserInfo.Channel = CallJavaManager.Instance.GetTDAppChannel();

        NetSendToServer.SendToServer(SOCKET_MSG_TYPE.REQ_USER_INFO, reqUserInfo);
    }

    // socket 重连逻辑
    public void Update() 
    {
        if (_connectResult)
        {
            SocketReConnectLogic();
        }
    }

    void SocketReConnectLogic()
    {
        // 未连接成功需要启动重连过程
        if (!NetSendToServer.IsConnect() 
            && !_startConnect)
        {
            // _startConnect keeps a drop from starting a new reconnect every frame; only the
            // 10-second retry below repeats it.
            if (StartReConnect())
            {
                _startConnect = true;
            }
        }

        //连接成功
        if (NetSendToServer.IsConnect())
        {
            _startConnect = false;
            _reConnecting = false;
            _reConnectTiming = 0.0f;
        }

        //重试中.检测到10秒以上.再次启动重连
        if (_reConnecting)
        {
            _reConnectTiming += Time.deltaTime;

            // E.g. at 30 fps the retry fires after about 300 frames; StartReConnect resets the
            // timer to 0, so it repeats every 10 seconds while still disconnected.
            if (_reConnectTiming >= 10.0f)
            {
                StartReConnect();
            }
        }
    }

    // 开始重连
    bool StartReConnect()
    {
        if (!NetSendToServer.IsConnect())
        {
            PG.PGDebug.LogError("重连 : " + Time.time);

            // 重连
            NetSendToServer.ReConnect();

            _reConnecting = true;
            _reConnectTiming = 0.0f;
            return true;
        }
        return false;
    }

}
