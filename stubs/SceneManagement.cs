// Stand-in for the Unity engine: scene loading. The host's Engine.BuildScene makes a scene's objects, as
// Unity would load them from the scene file.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }

        /// <summary>New for every load, a reload of the same scene too.</summary>
        public int handle { get; }

        internal Scene(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static string loading;

        public static Scene GetActiveScene() => active;

        /// <summary>Swaps the scene at the end of the frame: the old scene's objects go and the new one's are built.</summary>
        public static void LoadScene(string sceneName) => loading = sceneName;
    }
}
