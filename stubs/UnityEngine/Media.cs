// Stand-in for the Unity engine: assets (Sprite, AudioClip) and the components that would draw or sound (Camera, Animator, AudioSource, ParticleSystem): they only record.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying => playing && isActiveAndEnabled;

        // A disabled or inactive source plays nothing (Unity warns "Can not play a disabled audio source").
        public void Play() { if (isActiveAndEnabled) playing = true; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class Animator : Behaviour
    {
        string state = "";

        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        public void SetFloat(string name, float value) { }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
        public float length => 1f;  // every clip lasts one second
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        static Camera cached;
        static long cachedFrame = -1;

        // The first active, enabled camera of the scene, else the first camera of the scene; looked up once a frame.
        public static Camera main
        {
            get
            {
                if (cachedFrame == Player.FrameCount && cached != null) return cached;
                cached = Player.FindComponent<Camera>(false, c => c.isActiveAndEnabled) ?? Player.FindComponent<Camera>(true);
                cachedFrame = Player.FrameCount;
                return cached;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
