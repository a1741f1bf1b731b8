/*
 * Internal enum of three stream formats with explicit consecutive values 1950, 1951 and 1952.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
