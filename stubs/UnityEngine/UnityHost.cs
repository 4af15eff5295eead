// Stand-in only (not a Unity API): the host's entry into the Unity stand-in. The Player and the tests
// use it to set paths, step frames, set input, register prefabs and scenes, and play a scene's part:
// putting a job's root component on an object with its serialized fields filled (DESIGN.md).
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Sets the Assets folder and the persistent data folder.</summary>
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            if (dataPath != null) Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reset();
        }

        /// <summary>Destroys every object and clears the engine's state (tests start from here).</summary>
        public static void Reset()
        {
            PlayerLoop.Reset();
            AssetStore.prefabs.Clear();
            SceneManagement.SceneManager.Reset();
            Input.held.Clear(); Input.EndFrame(); Input.axes.Clear(); Input.buttonsHeld.Clear();
            Time.Reset();
            Application.ResetEvents();
            PlayerPrefs.Reset();
        }

        public static void Step(float dt = FrameTime) => PlayerLoop.Step(dt);
        /// <summary>Runs frames until the condition holds, giving background requests real time; false after the timeout.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        public static void KeyDown(KeyCode key) => Input.Press(key);
        public static void KeyUp(KeyCode key) => Input.Release(key);
        public static void MouseMove(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void ButtonDown(string name) { if (Input.buttonsHeld.Add(name)) Input.buttonsDown.Add(name); }
        public static void ButtonUp(string name) { if (Input.buttonsHeld.Remove(name)) Input.buttonsUp.Add(name); }
        public static void SetJoysticks(params string[] names) => Input.joysticks = names;
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void DeepLink(string url) => Application.RaiseDeepLink(url);
        public static void LowMemory() => Application.RaiseLowMemory();

        /// <summary>What the asset loaders give for this path ("Assets/Res/Prefabs/x.prefab").</summary>
        public static void RegisterPrefab(string path, GameObject prefab) =>
            AssetStore.prefabs[path.Replace('\\', '/').StartsWith("Assets/") ? path.Substring(7) : path] = prefab;

        /// <summary>What SceneManager.LoadScene(name) puts in the scene.</summary>
        public static void RegisterScene(string name, GameObject prefab) => SceneManagement.SceneManager.scenes[name] = prefab;

        public static Type FindType(string typeName) =>
            Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName) ?? SafeTypes(a).FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t)))
                .FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no component type " + typeName);

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        /// <summary>A prefab (kept out of the scene): a lenient object carrying the root component, fields filled.</summary>
        public static GameObject MakePrefab(string typeName, string name = null)
        {
            var type = FindType(typeName);
            var go = AssetStore.Asset(name ?? type.Name);
            var c = go.AddComponent(type);
            PlayerLoop.Fill(c);
            return go;
        }

        /// <summary>A blank prefab (kept out of the scene), lenient as an unregistered prefab.</summary>
        public static GameObject BlankPrefab(string name) => AssetStore.Asset(name);

        /// <summary>A scene object carrying the root component, fields filled (and set) before its Awake runs.</summary>
        public static Component AddRoot(string typeName, Transform parent = null, Action<Component> set = null)
        {
            var go = MakePrefab(typeName);
            var type = FindType(typeName);
            set?.Invoke(go.GetComponent(type));
            if (parent != null) go.transform.SetParentRaw(parent);
            PlayerLoop.Attach(go);
            return go.GetComponent(type);
        }
        public static T AddRoot<T>(Transform parent = null) where T : Component => (T)AddRoot(typeof(T).FullName, parent);

        /// <summary>A listener as a scene or prefab holds it on the event (a Button's onClick): call with argument; Instantiate keeps it, pointing at the copies.</summary>
        public static void AddPersistentListener<T>(Events.UnityEvent e, Events.UnityAction<T> call, T argument) where T : Object =>
            e.persistentCalls.Add(new Events.PersistentCall { target = (Object)call.Target, methodName = call.Method.Name, argument = argument });

        /// <summary>A blank lenient object under parent: a scene object holding whatever the code looks for.</summary>
        public static GameObject Placeholder(string name, Transform parent) => PlayerLoop.Blank(name, parent);

        /// <summary>Makes a placeholder hold only the components it was given, as a laid-out scene object: GetComponent of another is null.</summary>
        public static GameObject Strict(GameObject go) { go.lenient = false; return go; }

        /// <summary>Fills the null serialized reference fields of a component with blank placeholders.</summary>
        public static void FillFields(Component c) => PlayerLoop.Fill(c);

        /// <summary>Finds an object by path from a root, active or not ("Loading/canvasLoading").</summary>
        public static GameObject FindPath(string path)
        {
            var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var root in PlayerLoop.Roots.ToArray())
                if (root.name == parts[0])
                {
                    if (parts.Length == 1) return root.gameObject;
                    var t = root.transform.Find(parts[1], false);
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        public static GameObject[] Roots => PlayerLoop.Roots.ToArray();
    }
}
