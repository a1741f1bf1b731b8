namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Compress is 0, so an unset field of this type means compress.
    /// </summary>
    public enum CompressionMode
    {
        //
        // 摘要:
        //     Specifies that data is to be compressed.
        Compress = 0,
        //
        // 摘要:
        //     Specifies that data is to be decompressed.
        Decompress = 1
    }
}
