// Stand-in for UnityEngine.GameObject: name, tag, active state, components, Find and SendMessage.
// A lenient object (a placeholder or an unregistered prefab, see DESIGN.md) adds a blank component
// when one it lacks is asked for, as a scene holding whatever the code looks for would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        /// <summary>Stand-in only: a placeholder that makes what is looked for (DESIGN.md).</summary>
        internal bool lenient;
        Transform tr;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Every object reports the active scene here, unlike Unity, where an object belongs to the
        /// scene it was loaded or created in.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { PlayerLoop.Attach(this); }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), false)
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponentRaw(t);
            PlayerLoop.Attach(this);
        }
        internal GameObject(string name, bool rect, bool detached)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            if (!detached) PlayerLoop.Roots.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (tr.parent == null ? !PlayerLoop.IsAsset(this) : tr.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
        }
        public bool active { get => activeSelf; set => SetActive(value); }

        public bool CompareTag(string t) => tag == t;

        internal void ToRect()
        {
            if (tr is RectTransform) return;
            var rt = new RectTransform();
            rt.TakeOver(tr);
            components[components.IndexOf(tr)] = rt;
            tr = rt;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) ToRect();
                return tr;
            }
            foreach (var req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (var rt in req.Types)
                    if (rt != null && GetComponentRaw(rt) == null && !rt.IsAbstract) AddComponentRaw(rt);
            if (PlayerLoop.NeedsRect(type)) ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            var c = AddComponentRaw(componentType);
            if (c is MonoBehaviour mb) PlayerLoop.Added(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component GetComponentRaw(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public Component GetComponent(Type type)
        {
            var c = GetComponentRaw(type);
            if (c == null && lenient && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
            {
                c = AddComponentRaw(type);
                PlayerLoop.Fill(c);
                if (c is MonoBehaviour mb) PlayerLoop.Added(mb);
            }
            return c;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public bool TryGetComponent<T>(out T component)
        {
            component = (T)(object)GetComponentRaw(typeof(T));
            return component != null;
        }
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        IEnumerable<GameObject> Below(bool includeInactive) =>
            tr.SelfAndDescendants().Select(t => t.gameObject).Where(g => includeInactive || g.activeInHierarchy);

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            Below(includeInactive).Select(g => g.GetComponentRaw(type)).FirstOrDefault(c => c != null)
            ?? (lenient ? GetComponent(type) : null);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Below(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Below(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            // includeInactive is ignored, so components on inactive parents are returned too.
            // Unity skips those unless includeInactive is true.
            for (var t = tr; t != null; t = t.parent)
                if (t.gameObject.GetComponentRaw(typeof(T)) is Component c) return (T)(object)c;
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = tr; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = PlayerLoop.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                PlayerLoop.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so no error is logged when no object receives the
            // message, unlike Unity with RequireReceiver.
            foreach (var g in Below(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active object by name or by a path from a root ("Canvas/Panel").</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            if (slash >= 0)
            {
                var rootName = path.Substring(0, slash);
                foreach (var root in PlayerLoop.Roots.ToArray())
                    if (root.name == rootName && root.activeInHierarchy)
                    {
                        var t = root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var root in PlayerLoop.Roots.ToArray())
                foreach (var t in root.transform.SelfAndDescendants())
                    if (t.gameObject.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerLoop.Roots.ToArray().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject)
                .Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Only a MeshRenderer is added. Unity also adds a MeshFilter holding the shape's mesh
            // and a matching collider, so neither GetComponent<MeshFilter> nor
            // GetComponent<Collider> finds one here.
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
