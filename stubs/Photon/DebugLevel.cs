// Stand-in for the Photon client library: the levels of the messages a peer passes to DebugReturn.
namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
        ERROR = 1,
        WARNING = 2
    }
}
