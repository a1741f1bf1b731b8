namespace BestHTTP
{
    /// <summary>
    /// Available HTTP methods.
    /// </summary>
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// Byte-backed and positional, Get through Patch = 0–5. Get is the default value.
        /// </summary>
        Get, Head, Post, Put, Delete, Patch
    };
}
