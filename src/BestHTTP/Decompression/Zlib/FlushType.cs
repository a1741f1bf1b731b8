namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// Signals no flush at all.
        /// </summary>
        None,

        /// <summary>
        /// Signals a partial flush.
        /// </summary>
        Partial,

        /// <summary>
        /// Values are positional, None 0 to Finish 4, with Sync at 2. New members go at the end to
        /// keep these numbers.
        /// </summary>
        Sync,

        /// <summary>
        /// Signals a full flush.
        /// </summary>
        Full,

        /// <summary>
        /// Signals a finish.
        /// </summary>
        Finish,
    }
}
