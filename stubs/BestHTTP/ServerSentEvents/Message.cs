// Stand-in for the BestHTTP library: one Server-Sent Events message.
namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// A plain type, named only through the delegates.
    /// </summary>
    public sealed class Message
    {
    }
}
