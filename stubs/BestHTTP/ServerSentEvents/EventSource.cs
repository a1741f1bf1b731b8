// Stand-in for the BestHTTP library: the Server-Sent Events source that the delegates name.
using System;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// A plain holder: the game names it only through the delegates and never opens one.
    /// </summary>
    public class EventSource
    {
        public EventSource(Uri uri)
        {
            Uri = uri;
            State = States.Initial;
        }

        public Uri Uri { get; private set; }

        public States State { get; private set; }
    }
}
