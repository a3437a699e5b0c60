// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): no sound device; what would
// play is recorded by the host so the player can print it. A source with a clip starts it when
// its object wakes (Unity's "play on awake", on unless a description sets playOnAwake false).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float len = 0f;   // a blank placeholder clip has no samples
        public float length { get { return len; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public float time;
        [SerializeField] internal bool playOnAwake = true;
        internal bool playing;

        internal void Wake()
        {
            if (!playOnAwake || clip == null) return;
            playing = true;
            time = 0f;
            StandIn.Host.Sound(clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute && clip != null) StandIn.Host.Sound(clip.name);
        }
    }
}
