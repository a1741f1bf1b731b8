namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Called after the connection successfully stabilized.
    /// </summary>
    public delegate void OnGeneralEventDelegate(EventSource eventSource);

    /// <summary>
    /// Called when we encounter an error.
    /// </summary>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    /// <summary>
    /// This delegate will be called when we received a new message from the server.
    /// </summary>
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// We parsed a well-formed event from the stream.
    /// </summary>
    public delegate void OnEventDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// This event is called when we encouter an error and we want to try to reestablish the connection with the server. If it's not null it will be called 
    /// to determine whether we want to retry to connect with the server or not. If this event is null we won't retry to connect.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);

    /// <summary>
    /// Called when the state of the EventSource changes.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
