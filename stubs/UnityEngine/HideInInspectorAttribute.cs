// Stand-in for UnityEngine.HideInInspector: there is no inspector here, so it only marks the field.
namespace UnityEngine
{
    public sealed class HideInInspectorAttribute : System.Attribute
    {
    }
}
