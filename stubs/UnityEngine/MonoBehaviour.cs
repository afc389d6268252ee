// Stand-in for UnityEngine.MonoBehaviour: a script whose Start, Update and coroutines the engine loop runs.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.StartRoutine(this, routine);
        }
    }
}
