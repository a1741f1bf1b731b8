// Stand-in for the BestHTTP library: the SignalR connection that the delegates name.
using System;

namespace BestHTTP.SignalR
{
    /// <summary>
    /// A plain holder: the game names it only through the delegates and never opens one.
    /// </summary>
    public sealed class Connection
    {
        public Connection(Uri uri)
        {
            Uri = uri;
            State = ConnectionStates.Initial;
        }

        public Uri Uri { get; private set; }

        public ConnectionStates State { get; private set; }
    }
}
