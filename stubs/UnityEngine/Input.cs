// Stand-in for UnityEngine.Input: a key released is up in the next frame only.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return EngineLoop.keyUp == key;
        }
    }
}
