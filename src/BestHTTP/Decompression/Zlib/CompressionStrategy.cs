namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Default is 0, so an unset strategy picks normal compression rather than Filtered or
    /// HuffmanOnly.
    /// </summary>
    public enum CompressionStrategy
    {
        //
        // 摘要:
        //     Use this strategy when you need the default (normal) compression.
        Default = 0,
        //
        // 摘要:
        //     Use this strategy when the data being compressed is intended to be filtered.
        Filtered = 1,
        //
        // 摘要:
        //     Use this strategy to force Huffman encoding only (no string match).
        HuffmanOnly = 2
    }
}
