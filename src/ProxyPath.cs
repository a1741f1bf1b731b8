/*
 * Holds local asset-bundle and version-file paths under the persistent data folder, plus the
 * active server address. Init fills the paths. AddListener subscribes OnGetSeverList to the
 * server-list reply, which picks an entry by the PRD flag, stores its address in url and
 * broadcasts a HUD update.
 */
using UnityEngine;
using Broadcast;
public class ProxyPath : ProxyBase
{
    public string databundlepath_PC;
    public string characterbundlepath_PC;
    public string databundlepath_Android;
    public string characterbundlepath_Android;
    public string localmd5filepath;
    public string datafile_PC;
    /// <summary>
    /// Created on first read of Instance, so every caller shares one object.
    /// </summary>
    private static ProxyPath _instance = null;
    public static ProxyPath Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyPath();
            }
            return _instance;
        }
    }
    public RecGetSeverList RecGetSeverList;
    public string ServercontrolUrl = "http://203.0.113.15/gameweb/dev/game_control.php";
    /// <summary>
    /// Default address, replaced when a server list reply arrives.
    /// </summary>
    public string url = "http://203.0.113.35:2345";
    public override void Init()
    {
        base.Init();
        datafile_PC = Application.persistentDataPath;
        // The PC and Android fields are built from the same expression, so each pair holds
        // identical strings.
        databundlepath_PC = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Data.assetbundle";
        characterbundlepath_PC = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Character.assetbundle";
        databundlepath_Android = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Data.assetbundle";
        characterbundlepath_Android = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Character.assetbundle";
        // The version file sits directly under the platform folder, outside AssetBundlePath.
        localmd5filepath = Application.persistentDataPath + "/" + PathTool.Platform + "VersionNum/VersionMD5.txt";
    }
    public override void End()
    {
        base.End();
    }
    public override void Update()
    {
        base.Update();
    }

    #region message callback
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_SEVER_LIST.ToString(), OnGetSeverList);
    }
    /// <summary>
    /// Uses the same key and handler as AddListener, so the subscription is removed.
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_SEVER_LIST.ToString(), OnGetSeverList);
    }

    public void OnGetSeverList(RecWebBase msg)
    {
        // A non-zero Result marks a failed request, and url keeps its previous value.
        if (msg == null || msg.Result != 0)
        {
            return;
        }

        RecGetSeverList = msg as RecGetSeverList;
        ServerInfo target = null;
        // With PRD set, index 1 is used, otherwise index 0.
        if (ConfigManager.Instance.PRD)
        {
            target = ProxyPath.Instance.RecGetSeverList.serverlist[1];
        }
        else
        {
            target = ProxyPath.Instance.RecGetSeverList.serverlist[0];
        }
        ProxyPath.Instance.url = target.addr;
        // Sent after url changes, so listeners read the new address.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.SEVERLIST_UPDATE.ToString());
    }

    #endregion
}
