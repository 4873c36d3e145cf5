// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
// No sound is played and no physics is simulated: the components hold their state; playback follows Time.

namespace UnityEngine
{
    /// <summary>A sound; the blank placeholders that Resources.Load returns last a second.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    /// <summary>Plays its clip silently: isPlaying and time follow Time.time until the clip's length (or forever with loop).</summary>
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float panStereo { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Elapsed < clip.length); }
        }

        private float Elapsed
        {
            get { return (Time.time - startTime) * pitch; }
        }

        public float time
        {
            get { return !isPlaying ? 0f : clip.length > 0f ? Elapsed % clip.length : 0f; }
            set { startTime = Time.time - value / (pitch == 0f ? 1f : pitch); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
        }
    }
}
