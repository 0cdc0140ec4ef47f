namespace Ionic.Zlib
{
    /// <summary>
    /// A bunch of constants used in the Zlib interface.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// No flush at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Closes the current block, but doesn't flush it to
        /// the output.
        /// </summary>
        Partial,

        /// <summary>
        /// This flushes pending output aligned to a byte boundary so the receiver can decode
        /// everything so far.
        /// </summary>
        Sync,

        /// <summary>
        /// This works like Sync, and also resets the compression state, so decoding can restart
        /// from this point.
        /// </summary>
        Full,

        /// <summary>
        /// Finish the stream.
        /// </summary>
        Finish,
    }
}
