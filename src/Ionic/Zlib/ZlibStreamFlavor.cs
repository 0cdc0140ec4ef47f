/*
 * Internal enum of three stream flavors, each with an explicit integer value.
 */
namespace Ionic.Zlib
{
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
