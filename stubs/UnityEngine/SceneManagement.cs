// Stand-in for Unity's SceneManagement: scenes are built by the host's registered builders (see
// Host). Written from how the game's scripts call it. Not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;

        internal static void Raise(Scene scene)
        {
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"sceneLoaded: {e}");
                }
            }
        }

        internal static void Reset() => sceneLoaded = null;
    }
}
