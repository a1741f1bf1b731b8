// Stand-in for the Photon client library: the transport a peer is created with.
namespace ExitGames.Client.Photon
{
    /// <summary>
    /// The stand-in peer always talks TCP (see PhotonPeer); the value is kept as given.
    /// </summary>
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }
}
