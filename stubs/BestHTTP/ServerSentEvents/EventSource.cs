// Stand-in for the BestHTTP library: the Server-Sent Events source that the delegates name.
namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// A plain type: the game names it only through the delegates and never opens one.
    /// </summary>
    public class EventSource
    {
    }
}
