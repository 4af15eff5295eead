// Stand-in for Unity's built-in components: cameras (screen/world conversion by plain maths), canvases,
// audio (state only, no sound), renderers (state only, no drawing), colliders and rigidbodies (no
// simulation: raycasts and overlaps are simple bounds tests), animation (state only), Android JNI (absent).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int targetDisplay;

        /// <summary>
        /// Unlike Unity, which gives null when no enabled camera is tagged MainCamera, this stub
        /// falls back to the first camera found.
        /// </summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? allCameras.FirstOrDefault();
        /// <summary>
        /// In Unity this is the camera currently rendering, and null outside rendering; this stub
        /// always returns main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();
        public static int allCamerasCount => allCameras.Length;
        /// <summary>
        /// Both sizes are the full screen here, ignoring rect and targetTexture, which Unity takes
        /// into account.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Fixed at 16:9 unless set, whereas Unity derives the default aspect from the camera's
        /// pixel size.
        /// </summary>
        public float aspect { get; set; } = 16f / 9f;
        float UnitsPerPixel => orthographic ? orthographicSize * 2f / Screen.height
            : 2f * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var k = UnitsPerPixel * (orthographic ? 1 : p.z);
            var local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            var k = UnitsPerPixel * (orthographic ? 1 : Math.Max(local.z, 1e-5f));
            return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        /// <summary>
        /// The ray always points along transform.forward; Unity aims perspective rays from the
        /// camera through the screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        public void Render() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public float scaleFactor { get; set; } = 1f;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas => GetComponentsInParent<Canvas>().LastOrDefault() ?? this;
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        public float spatialBlend;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// PlayOneShot below leaves isPlaying false, while in Unity a one-shot counts as playing.
        /// </summary>
        public void Play() { isPlaying = clip != null; time = 0; }
        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(Shader.Find("Standard")); set => mat = value; }
        /// <summary>
        /// Shares one instance with material, whereas Unity's material getter gives a per-renderer
        /// copy and sharedMaterial the asset.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => mat = value.FirstOrDefault(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// A box at the transform's position sized by its scale, not Unity's mesh or sprite bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component { public string text { get; set; } = ""; public Color color { get; set; } = Color.white; }
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
        /// <summary>
        /// Replaces the array, so positionCount becomes the argument's length; Unity keeps
        /// positionCount and copies only that many points.
        /// </summary>
        public void SetPositions(Vector3[] p) => points = (Vector3[])p.Clone();
        public void SetVertexCount(int count) => positionCount = count;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
    public class TrailRenderer : Renderer { public float time { get; set; } public void Clear() { } }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// Ignores BoxCollider.center and SphereCollider.radius, which Unity includes.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.lossyScale, this is BoxCollider b ? b.size : Vector3.one));
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class MeshCollider : Collider { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual bool Contains(Vector2 p)
        {
            var c = (Vector2)transform.position + offset;
            return Vector2.Distance(c, p) <= 0.5f * Math.Max(transform.lossyScale.x, transform.lossyScale.y);
        }
        internal Vector2 Center => (Vector2)transform.position + offset;
        public Bounds bounds => new Bounds(Center, transform.lossyScale);
        public bool OverlapPoint(Vector2 p) => Contains(p);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override bool Contains(Vector2 p)
        {
            var s = Vector2.Scale(size, transform.lossyScale) / 2;
            var d = p - Center;
            return Math.Abs(d.x) <= Math.Abs(s.x) && Math.Abs(d.y) <= Math.Abs(s.y);
        }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool Contains(Vector2 p) => Vector2.Distance(Center, p) <= radius * Math.Abs(transform.lossyScale.x);
    }
    public class PolygonCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public enum ForceMode2D { Force, Impulse }
    public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        /// <summary>
        /// Defaults to 0 here; Unity's default gravity scale is 1, and nothing in this stub moves
        /// bodies.
        /// </summary>
        public float gravityScale { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        public void Sleep() => velocity = Vector2.zero;
        public void WakeUp() { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Every mode adds force divided by mass as an instant velocity change; Unity applies Force
        /// and Acceleration over the physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += force / mass;
        public void MovePosition(Vector3 p) => position = p;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
    }
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        public int value;
        /// <summary>
        /// Returns -1 (all layers) for any names; Unity builds the mask from the named layers.
        /// </summary>
        public static int GetMask(params string[] names) => -1;
        /// <summary>
        /// Returns 0 for any name; Unity gives -1 for an undefined layer.
        /// </summary>
        public static int NameToLayer(string name) => 0;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        /// <summary>Steps along the ray and reports the first collider whose bounds hold the point (a zero direction tests the origin only).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var dir = direction.normalized;
            // An infinite distance is cut to 100 units here, and layerMask is ignored.
            var max = dir == Vector2.zero ? 0 : float.IsInfinity(distance) ? 100f : distance;
            var colliders = Colliders.ToArray();
            for (float d = 0; d <= max; d += 0.02f)
            {
                var p = origin + dir * d;
                var hit = colliders.FirstOrDefault(c => c.Contains(p));
                if (hit != null) return new RaycastHit2D { collider = hit, point = p, distance = d };
            }
            return default;
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => Colliders.FirstOrDefault(c => c.Contains(point));
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            Colliders.FirstOrDefault(c => c.Contains(point) || Vector2.Distance(c.Center, point) <= radius);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders.Where(c => c.Contains(point) || Vector2.Distance(c.Center, point) <= radius).ToArray();
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default;
            var max = float.IsInfinity(maxDistance) ? 1000f : maxDistance;
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            // Starts at distance 0, so a collider holding the origin is hit; Unity's Raycast skips
            // colliders the ray starts inside.
            for (float d = 0; d <= max; d += 0.05f)
            {
                var p = ray.GetPoint(d);
                var c = colliders.FirstOrDefault(x => x.bounds.Contains(p));
                if (c != null) { hit = new RaycastHit { collider = c, point = p, distance = d }; return true; }
            }
            return false;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class AnimationClip : Object { public float length { get; set; } = 1f; public bool legacy { get; set; } }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        /// <summary>
        /// Always 1 second, whatever the clip.
        /// </summary>
        public float length => 1f;
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public string playing { get; private set; }
        public bool isPlaying => playing != null;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public AnimationClip GetClip(string name) => new AnimationClip { name = name };
        public bool Play() { playing = clip?.name ?? ""; return true; }
        public bool Play(string animation) { playing = animation; _ = this[animation]; return true; }
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }
        public bool IsPlaying(string name) => playing == name;
        public void CrossFade(string animation, float fade = 0.3f) => Play(animation);
        public void Rewind() { }
        public System.Collections.IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public bool IsName(string name) => state == name;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = stateName;
        public void CrossFade(string stateName, float duration, int layer = -1) => state = stateName;
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int v) => parameters[name] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        /// <summary>
        /// The layer is ignored and normalizedTime stays 0, unlike Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Clear() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: the screen is blank, written as a PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1) => System.IO.File.WriteAllBytes(filename, CaptureScreenshotAsTexture(superSize).EncodeToPNG());
        public static Texture2D CaptureScreenshotAsTexture(int superSize = 1) => new Texture2D(Screen.width, Screen.height);
    }

    /// <summary>No Java VM here: creating one fails as it does off Android.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("Android JNI is not available: " + className);
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
