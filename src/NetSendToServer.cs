using PG;

/// <summary>
/// The game's socket connection: Start connects (Callback runs once the connection is accepted),
/// SendToServer sends a message, ReConnect connects again to the address ServerPathTool gives.
/// </summary>
public static class NetSendToServer
{
    public static NetReceiveFormServer netManager;

    /// <summary>
    /// Run by the receiving side after the connection is accepted.
    /// </summary>
    public static Callback Callback;

    public static void Start(string ip, int port, Callback callback)
    {
        Close();
        Callback = callback;
        netManager = new NetReceiveFormServer(ip, port);
    }

    public static void SendToServer(SOCKET_MSG_TYPE msgType, object obj, byte[] bytes = null)
    {
        if (netManager == null)
        {
            PGDebug.LogError("no socket connection, " + msgType + " not sent");
            return;
        }
        netManager.Send(msgType, obj, bytes);
    }

    public static bool IsConnect()
    {
        return netManager != null && netManager.IsConnect();
    }

    public static void ReConnect()
    {
        if (netManager != null)
        {
            netManager.ReConnect();
            return;
        }
        string ip;
        int port;
        Singleton<ServerPathTool>.Instance.GetServerIPAndPort(out ip, out port);
        if (!string.IsNullOrEmpty(ip))
        {
            Start(ip, port, Callback);
        }
    }

    public static void Close()
    {
        if (netManager != null)
        {
            NetReceiveFormServer manager = netManager;
            netManager = null;
            manager.Close();
        }
    }
}
