/*
 * SocketStateObject pairs a UdpProcessor with a byte buffer. This part of ProxySocket passes Init
 * and Update on to ProxyBase.
 */
using UnityEngine;
using Broadcast;
using System.Net.Sockets;

public class SocketStateObject
{
    /// <summary>
    /// The buffer stays null until a caller sets it.
    /// </summary>
    public SocketStateObject(UdpProcessor socket)
    {
        this.tcpClient = socket;
    }

    public UdpProcessor tcpClient;
    public byte[] buffer;
}

public partial class ProxySocket : ProxyBase
{
    public override void Init()
    {
        base.Init();
    }

    public override void Update()
    {
        base.Update();
    }
}
