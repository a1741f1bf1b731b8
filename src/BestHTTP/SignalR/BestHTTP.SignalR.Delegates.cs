namespace BestHTTP.SignalR
{
    using BestHTTP.JSON;

    /// <summary>
    /// ServerSentEvents has its own OnErrorDelegate taking an EventSource. A file that imports both
    /// namespaces must qualify the name.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);
    public delegate void OnConnectedDelegate(Connection connection);
    public delegate void OnClosedDelegate(Connection connection);

    /// <summary>
    /// Will be called when a string data come from the server.
    /// </summary>
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
}
