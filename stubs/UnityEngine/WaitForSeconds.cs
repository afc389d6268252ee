// Stand-in for UnityEngine.WaitForSeconds: a coroutine that yields it goes on after that much game time.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
