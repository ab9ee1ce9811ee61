// Stands in for Unity's audio types (AudioSource, AudioClip): nothing is heard; values set are kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public bool UnloadAudioData() => true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying => false;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
