/*
 * Looks up server addresses by URL type in two fixed tables, one for simplified and one for
 * traditional builds, chosen by ConfigManager.IsTraditional. Each address looked up is then
 * rewritten to point at one game server host read from the environment. GetServerIPAndPort uses
 * the PRD flag to pick the release or development socket entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerPathTool : Singleton<ServerPathTool>
{
	/// <summary>
	/// The outer key is the script variant and the inner key the URL type; Init fills it and
	/// _GetServerUrl reads it.
	/// </summary>
	Dictionary<ServerLocationType,Dictionary<ServerUrlType,string> > m_ServerAddressDic = new Dictionary<ServerLocationType, Dictionary<ServerUrlType, string>> ();
	public override void Init ()
	{
		base.Init ();
		_InitServerAddress();
    }

	void _InitServerAddress()
	{
		// Clearing first lets Init run again without Add throwing on a duplicate key. Both tables
		// must hold the same URL types, since lookups use the chosen table's indexer.
		m_ServerAddressDic.Clear ();
		//简体
		Dictionary<ServerUrlType,string> urlDic = new Dictionary<ServerUrlType, string>();

        urlDic.Add(ServerUrlType.RESOURCE_PATH, "http://resources.cn.example/game/");
        urlDic.Add(ServerUrlType.CDN_PATH, "http://res.cn.example/game/");

        urlDic.Add(ServerUrlType.SOCKET_IP_PRD, "203.0.113.10");
        urlDic.Add(ServerUrlType.SOCKET_PORT_PRD, "8282");

        urlDic.Add(ServerUrlType.SOCKET_IP_DEV, "203.0.113.10");
        urlDic.Add(ServerUrlType.SOCKET_PORT_DEV, "8282");
        
        urlDic.Add(ServerUrlType.SERVER_CONTROL, "http://game.cn.example/1.0/{0}/servercontrol_{1}.php");
        urlDic.Add(ServerUrlType.HTTP_PATH_FOR_DEV, "http://203.0.113.11:2345/");
        urlDic.Add(ServerUrlType.HTTP_PATH, "http://game.cn.example:2346/");
        urlDic.Add(ServerUrlType.PG_COLLECT, "http://analytics.cn.example/game/");
        urlDic.Add(ServerUrlType.SERVER_TIME, "http://203.0.113.12/plugin/servertime.php");
        urlDic.Add(ServerUrlType.SERVER_TIME_TEST, "http://203.0.113.12/plugin/servertime_2.php?dt=");
        urlDic.Add(ServerUrlType.IPHONE_CHECK_URL, "https://game.cn.example/callback/iospay/verify_pay.php");
        
        m_ServerAddressDic.Add(ServerLocationType.Simplied,urlDic);

		//繁体
		urlDic = new Dictionary<ServerUrlType, string>();

        urlDic.Add(ServerUrlType.RESOURCE_PATH, "http://resources.hk.example/game/");
        urlDic.Add(ServerUrlType.CDN_PATH, "http://cdn.hk.example/game/");

        urlDic.Add(ServerUrlType.SOCKET_IP_PRD, "203.0.113.20");
        urlDic.Add(ServerUrlType.SOCKET_PORT_PRD, "8282");

        urlDic.Add(ServerUrlType.SOCKET_IP_DEV, "203.0.113.20");
        urlDic.Add(ServerUrlType.SOCKET_PORT_DEV, "8989");

        urlDic.Add(ServerUrlType.SERVER_CONTROL, "http://game.hk.example/1.0/{0}/servercontrol_{1}.php");
        urlDic.Add(ServerUrlType.HTTP_PATH_FOR_DEV, "http://203.0.113.20:2345/");
        urlDic.Add(ServerUrlType.HTTP_PATH, "http://203.0.113.20:2346/");
        urlDic.Add(ServerUrlType.PG_COLLECT, "http://analytics.hk.example/game/");
        urlDic.Add(ServerUrlType.SERVER_TIME, "http://203.0.113.20/servertime/servertime.php");
        urlDic.Add(ServerUrlType.SERVER_TIME_TEST, "http://203.0.113.20/servertime/servertime_dev.php?dt=");

        urlDic.Add(ServerUrlType.IPHONE_CHECK_URL, "https://game.hk.example/callback/iospay/verify_pay.php");

        m_ServerAddressDic.Add(ServerLocationType.Traditional,urlDic);
	}

	string _GetServerUrl(ServerLocationType localType,ServerUrlType urlType)
	{
		// The dictionary indexer throws KeyNotFoundException for a type missing from the table,
		// and for any lookup made before Init has filled it.
		return m_ServerAddressDic [localType] [urlType];
    }

	ServerLocationType _GerServerLocationType()
	{
		if (ConfigManager.Instance.IsTraditional)
		{
			return ServerLocationType.Traditional;
		}
		else
		{
			return ServerLocationType.Simplied;
		}
	}

    public string GetServerUrl(ServerUrlType urlType)
	{
		ServerLocationType sLocationType = _GerServerLocationType ();

		// The stored entry is always passed through the host rewrite. Socket IP types return the
		// configured host, port entries come back unchanged because they have no scheme, and URLs
		// get the configured host and port.
		return ToGameServerHost (urlType,_GetServerUrl (sLocationType,urlType));
    }

    /// <summary>
    /// The host of the game server: the environment variable GAME_SERVER_HOST, 127.0.0.1 when it is unset.
    /// It replaces the host of every server address: HTTP addresses go to the game server's port 2345,
    /// a ws address to 18888, the socket keeps its port.
    /// </summary>
    static string GameServerHost()
    {
        string host = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        return string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
    }

    public static string ToGameServerHost(ServerUrlType urlType, string address)
    {
        if (urlType == ServerUrlType.SOCKET_IP_PRD || urlType == ServerUrlType.SOCKET_IP_DEV)
            return GameServerHost();
        return ToGameServerHost(address);
    }

    public static string ToGameServerHost(string address)
    {
        string host = GameServerHost();
        // Null, and text without a scheme separator such as a bare port, are returned unchanged.
        int start = address == null ? -1 : address.IndexOf("://");
        if (start < 0)
            return address;
        // The path and query start at the first slash or question mark after the scheme, so the
        // server control entry keeps its {0} and {1} placeholders. When neither character is
        // present, the result ends after the port.
        int end = address.IndexOfAny(new char[] { '/', '?' }, start + 3);
        // Any address starting with ws, wss included, is rebuilt as ws with port 18888. All
        // others, https included, are rebuilt as http with port 2345, dropping the original host
        // and port.
        bool ws = address.StartsWith("ws");
        return (ws ? "ws://" : "http://") + host + (ws ? ":18888" : ":2345") + (end < 0 ? string.Empty : address.Substring(end));
    }

    public void GetServerIPAndPort(out string serverIP, out int serverPort)
    {
        // Reads through the singleton instance rather than this object; a port entry that is not a
        // number makes int.Parse throw.
        if (ConfigManager.Instance.PRD)
        {
           serverIP = Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SOCKET_IP_PRD);
           serverPort = int.Parse(Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SOCKET_PORT_PRD));
        }
        else
        {
            serverIP = Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SOCKET_IP_DEV);
            serverPort = int.Parse(Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SOCKET_PORT_DEV));
        }
    }
}
