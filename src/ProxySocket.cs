using UnityEngine;
using Broadcast;
using P31;
using System.Net.Sockets;
using RestFactory;
using P31RestKit;

public class SocketStateObject
{
    /// <summary>
    /// Keeps the processor a callback works on; buffer stays null until the caller assigns one.
    /// </summary>
    public SocketStateObject(UdpProcessor socket)
    {
        this.tcpClient = socket;
    }

    public UdpProcessor tcpClient;
    public byte[] buffer;
}

public class ProxySocket : ProxyBase
{
    private static ProxySocket _instance;
    public static ProxySocket Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ProxySocket();
            return _instance;
        }
    }
    public override void Init()
    {
        base.Init();
    }

    public override void Update()
    {
        base.Update();
    }
}
