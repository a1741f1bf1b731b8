namespace BestHTTP
{
    /// <summary>
    /// Must be use as a parameter of the HTTPRequest.ProtocolHandler property.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// Unknown is 0 and so the default value of this type.
        /// </summary>
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }
}
