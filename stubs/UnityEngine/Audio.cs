// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): no sound device; what would
// play is recorded by the host so the player can print it.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float len;   // a blank placeholder clip has no samples
        public float length { get { return len; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public float time;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute && clip != null) StandIn.Host.Sound(clip.name);
        }
    }
}
