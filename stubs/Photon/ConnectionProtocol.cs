// Stand-in for the Photon client library: the transport a peer is created with.
namespace ExitGames.Client.Photon
{
    /// <summary>
    /// The stand-in peer always talks TCP (see PhotonPeer), whatever the value.
    /// </summary>
    public enum ConnectionProtocol : byte
    {
        Udp = 0
    }
}
