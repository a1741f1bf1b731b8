namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Summary description for CompressionLevel.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// None means no compression at all.
        /// </summary>
        None =0,

        /// <summary>
        /// Best speed means that the algorithm should optimized for speed.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// Best compression means that the algorithm should optimized for size of data.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// Default compression is what is says, default compression, a mix between speed and size optimization. 
        /// </summary>
        Default = -1
    }
}
