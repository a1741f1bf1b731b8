namespace BestHTTP.SignalR
{
    /// <summary>
    /// All states that the connection can be in.
    /// </summary>
    public enum ConnectionStates
    {
        /// <summary>
        /// Initial state. Will try to connect if we have a cached authentication token.
        /// </summary>
        Initial,
        /// <summary>
        ///  If we have a cached authentication token, we are waiting it for proper authentication before continuing the connection process.
        /// </summary>
        Authenticating,
        /// <summary>
        /// Negotiating with the server(https://github.com/SignalR/SignalR/wiki/SignalR-Json-Protocol#113-connection-negotiation).
        /// </summary>
        Negotiating,
        /// <summary>
        /// Initial connection is established.
        /// </summary>
        Connecting,
        /// <summary>
        /// Server successfully connected and ready to send and receive messages.
        /// </summary>
        Connected,
        /// <summary>
        /// If we are reconnect on close we are waiting for a(NOT YET LIMITED) time couple of millisecs before reconnect.
        /// </summary>
        Reconnecting,
        /// <summary>
        /// Connection closed.
        /// </summary>
        Closed
    }

    /// <summary>
    /// All SignalR message types.
    /// https://github.com/SignalR/SignalR/wiki/SignalR-JSON-Protocol
    /// </summary>
    public enum MessageTypes
    {
        /// <summary>
        /// Values are positional. KeepAlive takes 0, which leaves Data through Progress at 1–6, the
        /// numbers written in their comments; inserting a member breaks that match.
        /// </summary>
        KeepAlive,  //Not present in the enumeration 
        Data,       //1. The data message includes arbitrary application defined data(https://github.com/SignalR/SignalR/wiki/SignalR-Json-Protocol#113-connection-negotiation)
        Multiple,   //2. The group message occurs MAY when there's more than one message ready to be sent. (https://github.com/SignalR/SignalR/wiki/SignalR-Json-Protocol#23-multi-message)
        Result,     //3. A result message occurs when the server executes a hub method and returns the result.
        Failure,    //4. A failure message occurs when the server executes a hub method and an error occurs. (https://github.com/SignalR/SignalR/wiki/SignalR-Json-Protocol#43-failure-messages)
        MethodCall, //5. This is the initial message that is sent to the server to invoke a method on the hub. (https://github.com/SignalR/SignalR/wiki/SignalR-Json-Protocol#51-method-invocation-message)
        /// <summary>
        /// Progress is last at 6. New types must go after it so existing values keep their numbers.
        /// </summary>
        Progress    //6. Not yet implemented.
    }
}
