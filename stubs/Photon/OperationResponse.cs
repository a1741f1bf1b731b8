// Stand-in for the Photon client library: the server's answer to an operation.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
        /// <summary>The code of the operation this answers ("code" of a "resp" frame).</summary>
        public byte OperationCode;

        public Dictionary<byte, object> Parameters;
    }
}
