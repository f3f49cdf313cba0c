// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// SceneManager: loading a scene destroys every object not kept by DontDestroyOnLoad and makes
// the named scene active; the new scene's objects are the host's to create.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            foreach (var g in EngineHost.Scene.Where(g => g.tr.parentT == null && !g.keep).ToList()) Object.Destroy(g);
            active = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
