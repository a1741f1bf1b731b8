/*
 * Shows the chosen server's name, its test or live tag and its load status, and points ProxyPath
 * and the version-file URL at that server. The parameterless UpdateUI runs in Awake and again on
 * each server-list-update message. It fills the labels only once, after the list has arrived. The
 * public UpdateUI(ServerInfo) overload repaints the labels for a picked entry and saves that entry
 * to player prefs, so the parameterless form picks it up on a later start. OpenServerList opens
 * the list screen only once the list is loaded.
 */
using UnityEngine;
using Broadcast;
using Newtonsoft.Json;
using PG;

public class DefaultServer : MonoBehaviour
{
    public UI2DSprite pointgreen;

    public UILabel servername;

    public UILabel serverstate;

    /// <summary>
    /// Static reference set in Awake. If more than one instance wakes, the last one wins.
    /// </summary>
    public static DefaultServer instance;

    /// <summary>
    /// Set after the first successful fill. Later list-update messages then return at once and
    /// leave the labels as they are.
    /// </summary>
    private bool init;

    void Awake()
    {
        instance = this;
        // Called here as well as from the listener because the list may already be loaded before
        // this object wakes. If it is not, the call returns and the listener fills the labels
        // later.
        UpdateUI();
        BroadcastMsg.Instance.AddListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
    }

    private void UpdateUI()
    {
        if (ProxyPath.Instance.RecGetSeverList==null||init)
            return;

        ServerInfo info = null;

        // A saved choice is used as it is. Without one, the PRD setting picks entry 1 or entry 0,
        // so the list must have two entries when PRD is set.
        if (PlayerPrefsUtil.HasKey(PlayerPrefsEnum.ServerInfo.ToString()))
        {
            info = JsonConvert.DeserializeObject<ServerInfo>(PlayerPrefsUtil.GetString(PlayerPrefsEnum.ServerInfo.ToString()));
        }
        else if (ConfigManager.Instance.PRD)//是否选择正式服
        {
            info = ProxyPath.Instance.RecGetSeverList.serverlist[1];
        }
        else
        {
            info = ProxyPath.Instance.RecGetSeverList.serverlist[0];
        }

        // Points ProxyPath at the chosen entry's address, whether it came from player prefs or
        // from the list.
        ProxyPath.Instance.url = info.addr;

        // Type 0 means a test server. Any other value takes the live version-file URL and the live
        // tag.
        if (info.type == 0)
        {
            PathTool.versionfileurl = "http://resources.example/condorheroes/VersionNumTest/VersionMD5.txt";
            servername.text = info.name + "(测试服)";
        }
        else
        {
            PathTool.versionfileurl = "http://resources.example/condorheroes/VersionNum/VersionMD5.txt";
            servername.text = info.name + "(正式服)";
        }

        //0：维护，1：流畅，2：拥挤，3：爆满 
        if (info.status == 1)
        {
            pointgreen.color = Color.green;
            serverstate.color = Color.green;
            serverstate.text = "流畅";
        }
        else if (info.status == 2)
        {
            pointgreen.color = Color.yellow;
            serverstate.color = Color.yellow;
            serverstate.text = "拥挤";
        }
        else if (info.status == 3)
        {
            pointgreen.color = Color.red;
            serverstate.color = Color.red;
            serverstate.text = "爆满";
        }
        // Set only after a fill completes. An early return above leaves it false, so the next
        // message can try again.
        init = true;
    }

    /// <summary>
    /// Repaints name and status for a picked entry, then stores it as JSON under the ServerInfo
    /// key, which the parameterless UpdateUI reads before the list. Unlike that method, it does not
    /// change ProxyPath.url or the version-file URL.
    /// </summary>
    public void UpdateUI(ServerInfo info)
    {
        if (info == null)
            return;

        if (info.type == 0)
        {
            servername.text = info.name + "(测试服)";
        }
        else
        {
            servername.text = info.name + "(正式服)";
        }

        //0：维护，1：流畅，2：拥挤，3：爆满 
        if (info.status == 1)
        {
            pointgreen.color = Color.green;
            serverstate.color = Color.green;
            serverstate.text = "流畅";
        }
        else if (info.status == 2)
        {
            pointgreen.color = Color.yellow;
            serverstate.color = Color.yellow;
            serverstate.text = "拥挤";
        }
        else if (info.status == 3)
        {
            pointgreen.color = Color.red;
            serverstate.color = Color.red;
            serverstate.text = "爆满";
        }

        string str = JsonConvert.SerializeObject(info);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.ServerInfo.ToString(), str);
    }

    public void OpenServerList()
    {
        // Returns while the list is still null, so the list screen is never opened before the
        // servers are known.
        if (ProxyPath.Instance.RecGetSeverList == null)
            return;

        HudMainMenu.m_pIns.ShowLoginButton();
        PGDebug.Log("打开HudServerList");
        HudManager.Instance.OpenHud(HudType.HudServerList);
    }
}
