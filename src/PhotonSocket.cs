/*
 * Wraps a Photon UDP peer as a lazily created singleton that connects, pumps the peer on a timer,
 * and sends operations. Connect starts a background thread whose only job is to create a timer
 * calling Service every 20 ms. Incoming operation responses and events are turned into messages by
 * MsgReceiver and broadcast, and status changes are stored and broadcast too. Disconnect clears
 * the peer and stops the timer.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System.Threading;
using PG;

public class PhotonSocket : IPhotonPeerListener
{
    private static PhotonSocket _instance;

    public static PhotonSocket Instance {
        get {
            if (_instance == null) {
                _instance = new PhotonSocket();
            }
            return _instance;
        }
    }

    private StatusCode _statusCode;
    public StatusCode StatusCode {
        get { return _statusCode; }
    }

    PhotonPeer _peer;
    Thread _thread;
    System.Threading.Timer _timer;

    /// <summary>
    /// The thread is only started when the peer accepts the address; otherwise an error is logged
    /// and nothing polls the peer.
    /// </summary>
    public void Connect(string photonAddress, string serverApplicationName)
    {
        GameRunningData.Instance.PhotonSocketAddress = photonAddress;
        _peer = new PhotonPeer(this, ConnectionProtocol.Udp);
        if (_peer.Connect(photonAddress, serverApplicationName))
        {
            _thread = new Thread(StartingThread);
            _thread.IsBackground = true;
            _thread.Start();
        }
        else
        {
            PGDebug.LogError("Unknown hostname!");
        }
    }

    public void None() { }

    void StartingThread()
    {
        // Due time 0 makes the first Service call immediate. The thread ends after this line,
        // while the timer keeps calling back.
        _timer = new System.Threading.Timer(Service, null, 0, 20);
    }

    void Service(object obj)
    {
        // Copying to a local means a Disconnect that nulls _peer between the check and the call
        // cannot cause a null dereference.
        PhotonPeer peer = _peer;
        if (peer != null)
            peer.Service();
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        PGDebug.LogError("PG.PGDebug message : " + message);
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        MsgBase msg = MsgReceiver.CreateMsg((MSG_TYPE) operationResponse.OperationCode,
            operationResponse.Parameters);
        if (msg != null)
        {
            msg.BroadCast();
        }
    }

    public void SendMessage(byte Code, Dictionary<byte, object> param)
    {
        if (_peer == null)
            return;
        // The final true asks Photon to send the operation reliably.
        _peer.OpCustom(Code, param, true);
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        _statusCode = statusCode;
        RecPhotonStatus rec = new RecPhotonStatus();
        rec.StatusCode = (int) _statusCode;
        rec.BroadCast();
    }

    public void OnEvent(EventData eventData)
    {
        MsgBase msg = MsgReceiver.CreateMsg((MSG_TYPE) eventData.Code,
            eventData.Parameters);
        if (msg != null)
        {
            msg.BroadCast();
        }
    }

    public void Disconnect()
    {
        if (_peer != null)
        {
            _peer.Disconnect();
            _peer = null;
        }

        if (_thread == null)
            return;
        // The timer is only disposed when a thread was started, so a failed Connect skips this.
        if (_timer != null)
            _timer.Dispose();
        _thread = null;
        _timer = null;
    }
}
