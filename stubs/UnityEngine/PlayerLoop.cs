// Stand-in for Unity's player loop: lifecycle calls (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke and Destroy, stepped one frame at a time by the
// host through UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Step runs one frame: it advances Time, calls Start on live enabled behaviours that have not
    /// started, then FixedUpdate, contact processing, Update, due Invoke calls, coroutines,
    /// LateUpdate, end-of-frame coroutines and input reset, and last destroys whatever Destroy
    /// queued for this time or earlier. When a tree is attached or activated, ActiveChanged calls
    /// Awake on every behaviour of the tree before any OnEnable. DestroyNow sends OnDisable and
    /// OnDestroy only to behaviours that got OnEnable or Awake before, and removes the object from
    /// Roots and the behaviour list.
    /// </summary>
    static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float at, repeat; public bool cancelled; }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (var r in Roots.ToArray()) DestroyNow(r);
            Roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            Contacts.Reset();
        }

        internal static bool IsAsset(GameObject go) => !Roots.Contains(go.transform.root.gameObject);

        internal static bool NeedsRect(Type t) =>
            t.Namespace == "UnityEngine.UI" || t.Namespace == "TMPro" || t == typeof(Canvas) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t);

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args ?? new object[] { null });
                if (result is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, e, m.Name);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        static void Message(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, m);
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.go != null && !mb.go.destroyed;

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (Live(mb) && mb.enabled && !mb.enabledCalled && mb.go.activeInHierarchy) { mb.enabledCalled = true; Message(mb, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.enabledCalled) { mb.enabledCalled = false; Message(mb, "OnDisable"); }
        }

        /// <summary>A component was added: Awake and OnEnable run at once when its object is active.</summary>
        internal static void Added(MonoBehaviour mb)
        {
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
            if (mb.go.activeInHierarchy) Wake(mb);
        }

        /// <summary>An object tree enters the scene (new GameObject, Instantiate).</summary>
        internal static void Attach(GameObject go)
        {
            if (go.transform.parent == null && !Roots.Contains(go)) Roots.Add(go);
            if (go.activeInHierarchy) ActiveChanged(go, true);
        }

        /// <summary>An object tree became active (all Awake calls first, then OnEnable) or inactive.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            var tree = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToArray();
            foreach (var pass in nowActive ? new[] { 0, 1 } : new[] { 2 })
                foreach (var g in tree)
                {
                    if (g.destroyed || (nowActive ? !g.activeInHierarchy : !g.activeSelf && g != go)) continue;
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (!behaviours.Contains(mb)) behaviours.Add(mb);
                        if (pass == 0 && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
                        else if (pass == 1 && Live(mb)) Wake(mb);
                        else if (pass == 2) { Sleep(mb); mb.StopAllCoroutines(); }
                    }
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb); else Sleep(mb);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                Roots.Remove(go);
                go.destroyed = true;
                go.transform.destroyed = true;
                return;
            }
            if (obj is Transform tr) { DestroyNow(tr.gameObject); return; }
            if (obj is MonoBehaviour mb)
            {
                if (mb.go.activeInHierarchy) Sleep(mb);
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) Message(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            if (obj is Component comp) comp.go?.components.Remove(comp);
            obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            // No check is made that the owner's object is active; Unity logs an error and does not
            // start a coroutine on an inactive object.
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine(owner, routine, name);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            co.Resume();
            return co;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            mb.invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, repeat = repeat });

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.enabled && mb.go.activeInHierarchy && mb.started) Message(mb, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.Finished && co.endOfFrame == endOfFrame && co.Ready()) co.Resume();
            coroutines.RemoveAll(c => c.Finished);
            foreach (var mb in behaviours) mb.coroutines.RemoveAll(c => c.Finished);
        }

        internal static void Step(float dt)
        {
            Time.Advance(dt);
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.enabled && mb.go.activeInHierarchy && !mb.started)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            // FixedUpdate runs exactly once per Step whatever dt is; Unity runs it zero or more
            // times per frame, as often as Time.fixedDeltaTime fits into the elapsed time.
            Each("FixedUpdate");
            Contacts.Step();
            Each("Update");
            foreach (var mb in behaviours.ToArray())
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (inv.cancelled || Time.time < inv.at || !Live(mb)) continue;
                    if (inv.repeat < 0) inv.cancelled = true; else inv.at += Math.Max(inv.repeat, 0.0001f);
                    var m = FindMethod(mb.GetType(), inv.method);
                    // When the named method does not exist, nothing is called and nothing is
                    // logged; Unity logs an error that the method couldn't be called.
                    if (m != null) Call(mb, m);
                    mb.invokes.RemoveAll(i => i.cancelled);
                }
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray()) if (Live(mb)) Message(mb, "OnApplicationQuit");
        }

        /// <summary>A lenient blank object (a placeholder), under parent when one is given.</summary>
        internal static GameObject Blank(string name, Transform parent)
        {
            var go = new GameObject(name, true, true) { lenient = true };
            if (parent != null) go.transform.SetParentRaw(parent);
            else Roots.Add(go);
            if (go.activeInHierarchy) ActiveChanged(go, true);
            return go;
        }

        /// <summary>What Unity serializes: public and [SerializeField] fields, not [NonSerialized] or readonly ones.</summary>
        internal static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static readonly Type[] art = { typeof(Sprite), typeof(Texture), typeof(AudioClip), typeof(Material), typeof(Font), typeof(Shader), typeof(Mesh) };

        /// <summary>Fills each null serialized reference field with a blank placeholder, as a scene would hold it.</summary>
        internal static void Fill(Component c, int depth = 0)
        {
            for (var type = c.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    if (f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(GameObject)) value = Blank(f.Name, c.transform);
                    else if (typeof(Transform).IsAssignableFrom(ft)) value = Blank(f.Name, c.transform).transform;
                    else if (typeof(Component).IsAssignableFrom(ft) && !Cloner.standInAssemblies.Contains(ft.Assembly.GetName().Name) && c.transform.root.GetComponentsInChildren(ft, true).FirstOrDefault() is Component existing)
                        value = existing;
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        var part = Blank(f.Name, c.transform).AddComponent(ft);
                        if (depth < 2) Fill(part, depth + 1);
                        value = part;
                    }
                    else if (art.Any(a => a.IsAssignableFrom(ft)) && !ft.IsAbstract) { var o = (Object)Activator.CreateInstance(ft, true); o.name = f.Name; value = o; }
                    else if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Object).IsAssignableFrom(ft))
                        value = Activator.CreateInstance(ft);
                    if (value != null) f.SetValue(c, value);
                }
        }
    }
}
