using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// The various log levels available.
    /// </summary>
    public enum Loglevels : byte
    {
        /// <summary>
        /// Byte-backed and ordered by rising severity, with None highest at 5. Inserting a level
        /// shifts the ones after it.
        /// </summary>
        All, Information, Warning, Error, Exception, None
    }
}
