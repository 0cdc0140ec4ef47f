// Stand-in for the Unity engine: what a coroutine can yield (WaitForSeconds, AsyncOperation) and the Coroutine handle.
namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine() { }
    }

    // A scene load: progress stops at 0.9 while allowSceneActivation is false; the switch happens at the end of a frame.
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
