// Stand-in for the BestHTTP library: the SignalR connection that the delegates name.
namespace BestHTTP.SignalR
{
    /// <summary>
    /// A plain type: the game names it only through the delegates and never opens one.
    /// </summary>
    public sealed class Connection
    {
    }
}
