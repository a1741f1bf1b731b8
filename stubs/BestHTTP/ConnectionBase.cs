// Stand-in for the BestHTTP library: the connection type that Delegates.cs names.
namespace BestHTTP
{
    /// <summary>
    /// Only named by HTTPConnectionRecycledDelegate; requests here run over HttpClient, whose
    /// handler keeps the connections.
    /// </summary>
    public abstract class ConnectionBase
    {
    }
}
