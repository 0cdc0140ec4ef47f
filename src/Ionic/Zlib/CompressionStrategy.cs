namespace Ionic.Zlib
{
    /// <summary>
    /// An enum that specifies the possible compression strategies.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default,

        /// <summary> 
        /// The <c>Filtered</c> strategy is intended to be used for most filtered data. 
        /// </summary>
        Filtered,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no
        /// string matching.
        /// </summary>
        HuffmanOnly,
    }
}
