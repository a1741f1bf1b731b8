// Stand-in for the Photon client library: an event the server pushes to the client.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        /// <summary>"code" of an "ev" frame.</summary>
        public byte Code;

        public Dictionary<byte, object> Parameters;
    }
}
