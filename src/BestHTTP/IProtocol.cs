using System.Linq;

namespace BestHTTP
{
    /// <summary>
    /// Describe the new behavior of a protocol hanlder.
    /// </summary>
    public interface IProtocol
    {
        /// <summary>
        /// Must return true when the protocol is closed, false otherwise.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// It will be called always in the main thread. 
        /// User worker thread can read the processed data with the HTTPManager.OutgoingPacketQueue and can update it with HTTPManager.IncomingPacketQueue.
        /// The plugin will call this periodically from the main thread.
        /// </summary>
        void HandleEvents();
    }
}
