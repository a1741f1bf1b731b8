// Stand-in for the BestHTTP library: one Server-Sent Events message.
namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// A plain holder of an event's fields; named only through the delegates.
    /// </summary>
    public sealed class Message
    {
        public string Id { get; internal set; }

        public string Event { get; internal set; }

        public string Data { get; internal set; }
    }
}
