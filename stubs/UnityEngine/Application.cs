// Stand-in for UnityEngine.Application: loading a scene records its name; the host acts on it.
namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static void LoadLevel(string name)
        {
            Application.loadedLevelName = name;
        }
    }
}
