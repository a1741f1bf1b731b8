// Stand-in for the Photon client library: the status codes a peer reports to its listener.
namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Status values passed to IPhotonPeerListener.OnStatusChanged. The game compares them with the
    /// literal 1025 (Disconnect), so the numbers are part of the contract.
    /// </summary>
    public enum StatusCode
    {
        /// <summary>The connection could not be made (refused, unknown host).</summary>
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        /// <summary>Reading or writing the open connection failed.</summary>
        Exception = 1026,
        /// <summary>The connection was not made within the peer's disconnect timeout.</summary>
        TimeoutDisconnect = 1040,
        DisconnectByServerTimeout = 1041,
        DisconnectByServerUserLimit = 1042,
        DisconnectByServerLogic = 1043
    }
}
