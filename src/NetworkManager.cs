using System.Collections.Generic;
using UnityNetwork;

/// <summary>
/// Queue of received socket packets: the socket thread adds them, the main loop takes them in
/// Update (MsgBroadcastSender drives it). The newest manager is Instance.
/// </summary>
public class NetworkManager
{
    public static NetworkManager Instance { get; private set; }

    private readonly Queue<NetPacket> _packets = new Queue<NetPacket>();
    private bool _closed;

    public NetworkManager()
    {
        Instance = this;
    }

    public void AddPacket(NetPacket packet)
    {
        if (packet == null)
        {
            return;
        }
        lock (_packets)
        {
            if (!_closed)
            {
                _packets.Enqueue(packet);
            }
        }
    }

    /// <summary>
    /// The oldest waiting packet, or null.
    /// </summary>
    public NetPacket GetPacket()
    {
        lock (_packets)
        {
            return _packets.Count > 0 ? _packets.Dequeue() : null;
        }
    }

    /// <summary>
    /// Drops waiting packets and takes no more.
    /// </summary>
    public void Close()
    {
        lock (_packets)
        {
            _closed = true;
            _packets.Clear();
        }
    }

    public virtual void Update()
    {
    }
}
