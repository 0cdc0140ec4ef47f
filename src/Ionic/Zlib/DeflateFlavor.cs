/*
 * Internal enum naming three deflate flavors: Store, Fast and Slow.
 */
namespace Ionic.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
