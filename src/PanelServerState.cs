/*
 * Each instance is one row of a server list. Init stores the server and the owning HudServerList
 * and labels the row. OnToggle selects that server's address and version-file location, updates
 * the default-server display and closes the list. ReturnSelftoPool hands the row back to the pool.
 */
using UnityEngine;
using PG;

public class PanelServerState : MonoBehaviour
{
    public UI2DSprite PointSprite;
    public UILabel ServerNameLbl;
    public UILabel ServerStateLbl;
    private ServerInfo ServerInfo;
    private HudServerList manager;

    public void Init(ServerInfo info, HudServerList _manager)
    {
        ServerInfo = info;
        manager = _manager;
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (ServerInfo != null)
        {
            // Type 0 is labelled as a test server and any other type as an official server.
            if (ServerInfo.type == 0)
            {
                ServerNameLbl.text = ServerInfo.name + "(测试服)";
            }
            else
            {
                ServerNameLbl.text = ServerInfo.name + "(正式服)";
            }

            // Statuses 1, 2 and 3 show green smooth, yellow crowded and red full; any other status
            // leaves the previous colours and text.
            if (ServerInfo.status == 1)
            {
                PointSprite.color = Color.green;
                ServerStateLbl.color = Color.green;
                ServerStateLbl.text = "流畅";
            }
            else if (ServerInfo.status == 2)
            {
                PointSprite.color = Color.yellow;
                ServerStateLbl.color = Color.yellow;
                ServerStateLbl.text = "拥挤";
            }
            else if (ServerInfo.status == 3)
            {
                PointSprite.color = Color.red;
                ServerStateLbl.color = Color.red;
                ServerStateLbl.text = "爆满";
            }
        }
    }

    public void OnToggle()
    {
        ProxyPath.Instance.url = ServerInfo.addr;
        DefaultServer.instance.UpdateUI(ServerInfo);
        // Only types 0 and 1 set the version-file URL; other types keep whatever was set before.
        if (ServerInfo.type == 0)
        {
            PathTool.versionfileurl = "http://resources.example/condorheroes/VersionNumTest/VersionMD5.txt";
        }
        else if (ServerInfo.type == 1)
        {
            PathTool.versionfileurl = "http://resources.example/condorheroes/VersionNum/VersionMD5.txt";
        }
        PGDebug.Log("下载MD5文件地址:" + PathTool.versionfileurl);
        manager.CloseHud();
    }

    public void ReturnSelftoPool()
    {
        Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud.ToString() + "/$" + manager.HudType.ToString() + "/PanelServerState", gameObject, true);
    }
}
