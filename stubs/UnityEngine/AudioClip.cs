// Stand-in for UnityEngine.AudioClip: a clip with its name, and no sound in it.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
