/*
 * Internal three-value enum Store, Fast, Slow, implicitly numbered 0, 1 and 2.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor { Store, Fast, Slow }
}
