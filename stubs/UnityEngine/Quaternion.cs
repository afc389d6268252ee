// Stand-in for UnityEngine.Quaternion: nothing is turned here, so only the identity is needed.
namespace UnityEngine
{
    public struct Quaternion
    {
        public static Quaternion identity
        {
            // All four parts are zero here, unlike Unity's identity, whose w is 1.
            get { return new Quaternion(); }
        }
    }
}
