using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Will be called when the heartbeat updates the given behaviour.
    /// </summary>
    public interface IHeartbeat
    {
        /// <summary>
        /// Called by the heartbeat manager when this instance is a subscriber.
        /// </summary>
        /// <param name="dif">Deltatime between the two last heartbeat.</param>
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
