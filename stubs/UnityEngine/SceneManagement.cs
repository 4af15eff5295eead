// Stand-in for UnityEngine.SceneManagement: loading a scene destroys the objects of the last one (all
// but DontDestroyOnLoad) and puts in the prefab that the host registered under the scene's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => true;
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects() => PlayerLoop.Roots.ToArray();
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, GameObject> scenes = new Dictionary<string, GameObject>();
        static Scene active = new Scene { name = "boot", buildIndex = 0 };
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// Always 1 in this stub, whereas Unity counts every loaded scene, additive ones included.
        /// </summary>
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => scenes.Count + 1;

        internal static void Reset() { scenes.Clear(); sceneLoaded = null; active = new Scene { name = "boot", buildIndex = 0 }; }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadScene(sceneBuildIndex == 0 ? "boot" : scenes.Keys.ElementAtOrDefault(sceneBuildIndex - 1) ?? sceneBuildIndex.ToString(), mode);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var root in PlayerLoop.Roots.ToArray())
                    if (!root.dontDestroy) Object.Destroy(root);
            var index = scenes.Keys.ToList().IndexOf(sceneName) + 1;
            active = new Scene { name = sceneName, buildIndex = index };
            if (scenes.TryGetValue(sceneName, out var prefab)) Object.Instantiate(prefab).name = sceneName;
            else Debug.LogWarning("Scene '" + sceneName + "' is not registered by the host");
            sceneLoaded?.Invoke(active, mode);
        }

        /// <summary>
        /// Loads at once, before returning, whereas Unity loads the scene over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(sceneName, mode); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(index, mode); return new AsyncOperation(); }
        /// <summary>
        /// Unloads nothing in this stub, whereas Unity removes that scene's objects.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation();
    }
}
