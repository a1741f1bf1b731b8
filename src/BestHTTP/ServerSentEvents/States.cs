using BestHTTP.ServerSentEvents;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// All possible states of an EventSource instance.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// An EventSource instance start in this state and remain until Open function won't called.
        /// </summary>
        Initial,

        /// <summary>
        /// State ot connecting to the event server.
        /// </summary>
        Connecting,

        /// <summary>
        /// State where the client connected to the server receiving events.
        /// </summary>
        Open,

        /// <summary>
        /// State where we successfully connected to the server before, but the connection has been dropped,
        /// and we waiting to retry connecting to the server.
        /// </summary>
        Retrying,

        /// <summary>
        /// State when we stabilished a connection with the server, but we dropped it based on a retry delegate.
        /// </summary>
        Closing,

        /// <summary>
        /// State after Close called.
        /// </summary>
        Closed
    }
}
