// Stand-in for UnityEngine.KeyCode: the keys that the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
