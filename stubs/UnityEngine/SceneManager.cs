// Stand-in for the Unity engine's SceneManagement: LoadScene ends the open scene (all but the
// DontDestroyOnLoad objects) at the end of the frame and builds the named one through the
// builder the host registered for it; a scene without a builder opens empty under its name.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        internal static void RaiseLoaded()
        {
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
