// The Player's typed commands: what a person does to the running program (clicks, typing, keys)
// and what a prefab wires to a button (call), plus frames, scene loading, Lua component prefabs and a
// dump of the scene.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace Player
{
    public static class Commands
    {
        public static void Run(string line, TextWriter output)
        {
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string Rest(int from) => string.Join(" ", parts.Skip(from));
            switch (parts[0])
            {
                case "frames": Frames(parts.Length > 1 ? int.Parse(parts[1]) : 1); break;
                case "click": Click(Find(parts[1])); UnityHost.Step(); break;
                case "call": output.WriteLine(Call(Find(parts[1]), parts[2], parts.Skip(3).ToArray()) ?? "ok"); UnityHost.Step(); break;
                case "type": Type(Find(parts[1]), Rest(2)); UnityHost.Step(); break;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true);
                    UnityHost.KeyDown(key); UnityHost.Step(); UnityHost.KeyUp(key); UnityHost.Step();
                    break;
                case "mouse":
                    UnityHost.MouseMove(float.Parse(parts[1]), float.Parse(parts[2]));
                    if (parts.Length > 3)
                    {
                        // "down" holds the button (later moves drag), "up" lets it go; without either it clicks
                        var button = KeyCode.Mouse0 + int.Parse(parts[3]);
                        var hold = parts.Length > 4 ? parts[4] : null;
                        if (hold != "up") UnityHost.KeyDown(button);
                        if (hold == null) UnityHost.Step();
                        if (hold != "down") UnityHost.KeyUp(button);
                    }
                    UnityHost.Step();
                    break;
                case "axis": UnityHost.SetAxis(parts[1], float.Parse(parts[2])); UnityHost.Step(); break;
                case "tracker":
                    if (parts[1] == "attach") EyeTrackerDevice.Attach(); else EyeTrackerDevice.Detach();
                    UnityHost.Step();
                    break;
                case "gaze": EyeTrackerDevice.Look(float.Parse(parts[1]), float.Parse(parts[2])); UnityHost.Step(); break;
                case "place": Place(Find(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]), float.Parse(parts[4]), float.Parse(parts[5])); UnityHost.Step(); break;
                case "scene": LoadScene(parts[1], parts[2], parts.Skip(3).ToArray()); UnityHost.Step(); break;
                case "add":
                    var parent = parts.Length > 2 && !parts[2].Contains('=') ? Find(parts[2]).transform : null;
                    UnityHost.AddRoot(parts[1], parent, c => SetFields(c, parts.Skip(parent != null ? 3 : 2).ToArray()));
                    UnityHost.Step();
                    break;
                case "component": RegisterComponent(parts[1], File.ReadAllText(parts[2])); break;
                case "dump": Dump(parts.Length > 1 ? Find(parts[1]) : null, output); break;
                default: output.WriteLine("! unknown command " + parts[0]); break;
            }
        }

        /// <summary>Runs frames at Unity's pace (60 a second), so that requests have the time they would have.</summary>
        public static void Frames(int n)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < n && !Application.quitRequested; i++)
            {
                UnityHost.Step();
                var ahead = (i + 1) * 1000.0 / 60 - clock.Elapsed.TotalMilliseconds;
                if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
            }
        }

        /// <summary>An object by its path from a root ("mainscene/main/login"), or by name.</summary>
        public static GameObject Find(string path) =>
            UnityHost.FindPath(path) ?? GameObject.Find(path) ?? throw new ArgumentException("no object " + path);

        /// <summary>A pointer press, release and click on the object, as the event system delivers them.</summary>
        public static void Click(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = Input.mousePosition };
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>Lays the object out as its prefab would: a w×h image centred at (x, y), in screen pixels when no canvas is above it.</summary>
        public static void Place(GameObject go, float x, float y, float w, float h)
        {
            if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(w, h);
            rt.position = new Vector3(x, y, 0);
        }

        /// <summary>Calls Component.Method on the object with the arguments converted to its parameter types.</summary>
        public static object Call(GameObject go, string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            var component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == target.Substring(0, dot) || c.GetType().FullName == target.Substring(0, dot))
                ?? throw new ArgumentException("no component " + target.Substring(0, dot) + " on " + go.name);
            var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length)
                ?? throw new ArgumentException("no method " + target);
            var values = method.GetParameters().Select((p, i) => TypeDescriptor.GetConverter(p.ParameterType).ConvertFromInvariantString(args[i])).ToArray();
            var result = method.Invoke(method.IsStatic ? null : component, values);
            if (result is System.Collections.IEnumerator routine && component is MonoBehaviour mb) { mb.StartCoroutine(routine); return null; }
            return result;
        }

        /// <summary>Types text into an input field.</summary>
        public static void Type(GameObject go, string text)
        {
            var field = go.GetComponent<InputField>() ?? throw new ArgumentException("no InputField on " + go.name);
            field.text = text;
        }

        /// <summary>
        /// Puts a scene's prefab (an object carrying Type, with the fields given as "field=value" set as the
        /// prefab holds them; for a game scene, what GameScenes builds, which holds Type) where the program
        /// loads it from, then loads it.
        /// </summary>
        public static void LoadScene(string name, string typeName, params string[] fields)
        {
            // the scene list: what entering the lobby makes, which a session may skip
            if (FenviRenV2.Engine.SceneManager.sceneInfos.Count == 0) BLL.updateSceneInfoList();
            RegisterScene(name, typeName, fields);
            foreach (var part in GameScenes.Components) UnityHost.RegisterPrefab(part.Key, part.Value());
            // the colour calibration, which the scene list does not name, is loaded as a listed scene is
            if (name == CheckScenes.Calibration.sceneName) FenviRenV2.Engine.SceneManager.load_other(CheckScenes.Calibration);
            else FenviRenV2.Engine.SceneManager.LoadScene(name);
        }

        /// <summary>Puts a scene's prefab (an object carrying Type, laid out as its scene holds it) where the program loads it from.</summary>
        public static void RegisterScene(string name, string typeName, params string[] fields)
        {
            var infos = FenviRenV2.Engine.SceneManager.sceneInfos;
            var prefab = infos.TryGetValue(name, out var info) && info.prefabName != null ? info.prefabName : name;
            var scene = GameScenes.Prefabs.TryGetValue(name, out var build) ? build() : UnityHost.MakePrefab(typeName, name);
            var root = scene.GetComponentsInChildren(UnityHost.FindType(typeName), true).FirstOrDefault() ?? Added(scene, typeName);
            CheckScenes.Lay(root);
            SetFields(root, fields);
            UnityHost.RegisterPrefab(FenviRenV2.Engine.SceneManager.get_scene_path(prefab), scene);
        }

        /// <summary>Type put at the root of a listed game scene that does not hold it, fields filled.</summary>
        static Component Added(GameObject scene, string typeName)
        {
            var c = scene.AddComponent(UnityHost.FindType(typeName));
            UnityHost.FillFields(c);
            return c;
        }

        /// <summary>A Lua component's prefab (LuaCompontent carrying the script) where ComponentManager loads it from.</summary>
        public static void RegisterComponent(string name, string script)
        {
            var prefab = UnityHost.MakePrefab("FenviRenV2.Bahaviour.LuaCompontent", name);
            prefab.GetComponent<FenviRenV2.Bahaviour.LuaCompontent>().scriptFile = new TextAsset(script) { name = name };
            UnityHost.RegisterPrefab("Assets/Res/Prefabs/Components/" + name + ".prefab", prefab);
        }

        /// <summary>Sets the component's fields from "field=value" (what the scene or prefab holds in them).</summary>
        static void SetFields(Component c, string[] fields)
        {
            foreach (var field in fields)
            {
                var f = c.GetType().GetField(field.Substring(0, field.IndexOf('='))) ?? throw new ArgumentException("no field " + field);
                f.SetValue(c, TypeDescriptor.GetConverter(f.FieldType).ConvertFromInvariantString(field.Substring(field.IndexOf('=') + 1)));
            }
        }

        public static void Dump(GameObject root, TextWriter output)
        {
            if (root != null) { Dump(root.transform, 0, output); return; }
            foreach (var go in UnityHost.Roots) Dump(go.transform, 0, output);
        }

        static void Dump(Transform t, int depth, TextWriter output)
        {
            var go = t.gameObject;
            var line = new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]");
            var types = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name).ToArray();
            if (types.Length > 0) line += " {" + string.Join(", ", types) + "}";
            var text = go.GetComponents<InputField>().FirstOrDefault()?.text ?? go.GetComponents<Text>().FirstOrDefault()?.text ?? go.GetComponents<TextMesh>().FirstOrDefault()?.text;
            if (!string.IsNullOrEmpty(text)) line += " \"" + text.Replace("\n", "\\n") + "\"";
            // what the screen shows of a sprite: where it is drawn (screen pixels) and turned
            if (go.GetComponents<SpriteRenderer>().Length > 0 && Camera.main != null)
            {
                var at = Camera.main.WorldToScreenPoint(t.position);
                line += $" @({at.x:F0}, {at.y:F0}) {t.eulerAngles.z:F0}°";
            }
            output.WriteLine(line);
            foreach (Transform child in t) Dump(child, depth + 1, output);
        }
    }
}
