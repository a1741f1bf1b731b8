/*
 * Saves and loads game data through web requests and handles the replies that arrive as broadcast
 * messages. AddListener ties the send and get response handlers to the names of their WEB_MSG_TYPE
 * values, and ReleaseListener removes the same pairs. Save turns an object into JSON, puts it on
 * the request and fires it, while Load fires a request unchanged. Failed send replies are counted
 * in ResponseFailureTime; at two failures the code opens a warning HUD, broadcasts a network error
 * and resets the count, and otherwise sends again. A get reply either fills
 * GameStaticData.Instance and sets LoadFinished or sets GameStaticData.Instance to null.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Broadcast;
using PG;

public class ProxyGameStaticData:ProxyBase
{
    private static ProxyGameStaticData _instance;
    public static ProxyGameStaticData Instance
    {
        get
        {
            // The single instance is created the first time Instance is read.
            if (_instance == null)
                _instance = new ProxyGameStaticData();
            return _instance;
        }
    }
    /// <summary>
    /// Holds the message set once uploads have failed twice in OnSendGameDataResponse.
    /// </summary>
    public string ReqException=string.Empty;
    /// <summary>
    /// While true, SaveGameData returns without sending; Init sets it back to false.
    /// </summary>
    public bool hasReqException = false;
    public int LoadIndex;
    public bool LoadFinished;
    public bool LoadGameResponse;
    /// <summary>
    /// Failed send replies counted since the last reset; a successful reply leaves it unchanged.
    /// </summary>
    public int ResponseFailureTime;
    /// <summary>
    /// Keeps the last get reply, including one that carried no data.
    /// </summary>
    public RecGetGameData RecGetGameData;
    public bool battleResult;
    public override void Init()
    {
        base.Init();
        hasReqException = false;
    }
    public override void End()
    {
        base.End();
    }
    public override void Update()
    {
        base.Update();
    }
    public override void AddListener()
    {
        base.AddListener();
        // The key and the delegate here must match the ones passed in ReleaseListener, or the
        // handler stays registered.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_GAME_DATA.ToString(), OnSendGameDataResponse);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_GAME_DATA.ToString(), OnGetGameDataResponse);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_GAME_DATA.ToString(),OnSendGameDataResponse);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_GAME_DATA.ToString(),OnGetGameDataResponse);
    }

    #region 工具函数
    /// <summary>
    /// 序列化对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string Serialize<T>(T obj)
    {
        try
        {
            return JsonConvert.SerializeObject(obj);
        }
        catch (Exception e)
        {
            PGDebug.LogError("Load失败,原因:" + e.Message);
            // An empty string is returned on failure, and Save does not send it as gamedata.
            return string.Empty;
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <param name="req"></param>
    public static void Save<T>(T obj, ReqWebBase req)
    {
        var gamedata = Serialize(obj);
        if (string.IsNullOrEmpty(gamedata))
        {
            return;
        }
        PGDebug.Log(gamedata);
        // The JSON is set on the request before HttpRequest so the request carries it.
        req.gamedata = gamedata;
        req.HttpRequest();
    }

    public void Load(ReqWebBase req)
    {
        req.HttpRequest();
    }
    #endregion

    #region WEB_NETWORK
    public void SaveGameData()
    {
        if (hasReqException)
        {
            return;
        }
        SendGameDataToServer();
    }

    /// <summary>
    /// 加载游戏数据
    /// </summary>
    public void LoadGameData()
    {
        // Both are reset before the request, so a true LoadGameResponse means a reply to this load
        // has been handled.
        LoadGameResponse = false;//将响应标志位设置为false
        LoadIndex = 0;
        GetGameDataFromServer();
    }

    /// <summary>
    /// 向服务器发送游戏数据
    /// </summary>
    void SendGameDataToServer()
    {
    }

    /// <summary>
    /// 从服务器获取游戏数据
    /// </summary>
    void GetGameDataFromServer()
    {
    }

    #endregion
    #region REQUEST_RESPONSE


    /// <summary>
    /// 发送游戏数据响应
    /// </summary>
    /// <param name="msg"></param>
    public void OnSendGameDataResponse(RecWebBase msg)
    {
        // A Result of 0 means success, and any other value is treated as a failure.
        var data = msg as RecSendGameData;
        //请求失败
        if (data.Result != 0)
        {
            ResponseFailureTime++;
            PG.PGDebug.Log("ResponseFailureTime:" + ResponseFailureTime);
        }
        //请求成功
        else if (data.Result == 0)
        {
            PG.PGDebug.Log("发送成功");
            return;
        }

        // Example: the first failure raises the count to 1 and the data is sent again; a second
        // failure raises it to 2, opens the warning and resets the count to 0.
        if (ResponseFailureTime >= 2)
        {
            //打开错误提示
            ReqException = "服务端异常,无法上传存档,游戏无法进行";
            HudManager.Instance.OpenHud(HudType.HudSaveDataWarning, false, null, true, string.Empty);
            PG.PGDebug.Log("弹出警示框无法存储");
            //发出网络故障的消息
            BroadcastMsg.Instance.Broadcast(MSG_HUD.WEB_NETWORK_ERROR.ToString());
            // Resetting the count means the next two failures are needed before the warning opens
            // again.
            ResponseFailureTime = 0;
            return;
        }
        SendGameDataToServer();
    }
    public void OnGetGameDataResponse(RecWebBase msg)
    {
        
        // Set even when no data arrives, so callers can tell that a reply came; only LoadFinished
        // shows that data was loaded.
        LoadGameResponse = true;
 
        PG.PGDebug.Log("收到GameDataResponse");
       RecGetGameData =msg as RecGetGameData;
        PG.PGDebug.Log(RecGetGameData.gamedata);
        // A nonzero Result or missing gamedata is read as no save on the server, and
        // GameStaticData.Instance becomes null.
        if (RecGetGameData.Result != 0 || RecGetGameData.gamedata ==null)
        {
            PG.PGDebug.Log("该用户没有存档在服务器端");
            GameStaticData.Instance = null;
            return;
        }
        GameStaticData.Instance = RecGetGameData.gamedata;
        LoadFinished = true;
    }
    void LoadComplete(string message)
    {
        LoadIndex++;
        PG.PGDebug.Log("加载完ID:" + LoadIndex + "数据类型：" + message);
        if (LoadIndex == 8)
        { 
            LoadFinished = true;     
        }
    }
    #endregion
}
