// Stand-in for UnityEngine.AudioSource: there is no sound device, so Play writes a line naming the clip and the volume.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public float volume = 1f;
        public AudioClip clip;

        public void Play()
        {
            // Throws when no clip is set, unlike Unity, where Play with no clip plays nothing.
            System.Console.WriteLine("Sound: " + this.clip.name + " at volume " + this.volume);
        }
    }
}
