namespace Ionic.Zlib
{
    /// <summary>
    /// This records how far a deflate call got within the current block and stream, so the caller
    /// knows whether to feed input, drain output or stop.
    /// </summary>
    internal enum BlockState
    {
        // block not completed, need more input or more output
        NeedMore,

        // block flush performed
        BlockDone,

        // finish started, need only more output at next deflate
        FinishStarted,

        // finish done, accept no more input or output
        FinishDone
    }
}
