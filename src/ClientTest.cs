/*
 * Starts a real-player PVP match in three steps. StartPVP sends the HTTP request. OnStartPvp takes
 * the REQ_START_PVP reply, stores its joinroomdata and connects Photon to the returned room
 * address. OnPhotonConnect then sends the stored data in a join-room message, and that string is
 * the only state the two callbacks share.
 */
using Broadcast;
using PG;

/// <summary>
/// PVP真人匹配入口：向服务器请求开始PVP，服务器返回房间地址后连接Photon
/// </summary>
public class ClientTest
{
    private static ClientTest _instance;

    public static ClientTest Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ClientTest();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds the data from the latest successful reply and stays null until then, so a
    /// PHOTON_CONNECT before any reply sends null.
    /// </summary>
    private string _joinRoomData;

    public ClientTest()
    {
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
        BroadcastMsg.Instance.AddListener(MSG_HUD.PHOTON_CONNECT.ToString(), OnPhotonConnect);
    }

    public void StartPVP()
    {
        ReqStartPvp req = new ReqStartPvp();
        req.MatchReal = true;
        req.HttpRequest();
    }

    private void OnStartPvp(RecWebBase msg)
    {
        // A missing reply or a non-zero result is dropped without a log.
        if (msg == null || msg.Result != 0)
        {
            return;
        }
        RecStartPvp rec = msg as RecStartPvp;
        if (rec.PvpServer == null || rec.PvpServer.OpResult != 0 || string.IsNullOrEmpty(rec.PvpServer.RoomIp))
        {
            PGDebug.LogError("开始PVP失败");
            return;
        }
        _joinRoomData = rec.joinroomdata;
        // 与ReqStartPvp上报的photonapplication一致
        string application = ConfigManager.Instance.PRD ? Ex.GetObject(DataManager.NetworkData, 1).ServerName : "CondorHeroesDev";
        PhotonSocket.Instance.Connect(rec.PvpServer.RoomIp, application);
    }

    /// <summary>
    /// 连上Photon后带着服务器给的joinroomdata进入房间等待匹配
    /// </summary>
    private void OnPhotonConnect()
    {
        ReqJoinRoom req = new ReqJoinRoom();
        req.JoinRoomData = _joinRoomData;
        req.SendMessage();
    }
}
