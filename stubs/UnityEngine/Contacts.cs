// Stand-in for Unity's physics step and mouse events on colliders, without a simulation: bodies move by
// their velocity, 2D bodies gaining Physics2D.gravity times their gravityScale (here 0 unless a body sets
// it, so bodies laid out to move by velocity alone keep doing so; no drag or collision response); colliders
// whose bounds overlap, one of them a trigger, get OnTriggerEnter/Stay/Exit (2D and 3D), solid 3D colliders
// (one with a body) OnCollisionEnter when they start to overlap; a mouse press on a collider under the
// pointer sends it OnMouseDown, then OnMouseDrag while the button is held and OnMouseUp when it is released.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Contacts
    {
        static HashSet<(Component a, Component b)> touching = new HashSet<(Component, Component)>();
        static HashSet<(Collider a, Collider b)> colliding = new HashSet<(Collider, Collider)>();
        static GameObject pressed;

        internal static void Reset() { touching.Clear(); colliding.Clear(); pressed = null; }

        internal static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                if (body.simulated && body.bodyType != RigidbodyType2D.Static)
                {
                    if (body.bodyType == RigidbodyType2D.Dynamic && !body.isKinematic) body.velocity += Physics2D.gravity * body.gravityScale * Time.deltaTime;
                    body.position += body.velocity * Time.deltaTime;
                }
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic) body.position += body.velocity * Time.deltaTime;

            var now = new HashSet<(Component, Component)>();
            var flat = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            for (int i = 0; i < flat.Length; i++)
                for (int j = i + 1; j < flat.Length; j++)
                    if ((flat[i].isTrigger || flat[j].isTrigger) && Box(flat[i]).Intersects(Box(flat[j]))) now.Add(Pair(flat[i], flat[j]));
            var solid = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            for (int i = 0; i < solid.Length; i++)
                for (int j = i + 1; j < solid.Length; j++)
                    if ((solid[i].isTrigger || solid[j].isTrigger) && solid[i].bounds.Intersects(solid[j].bounds)) now.Add(Pair(solid[i], solid[j]));

            var hits = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < solid.Length; i++)
                for (int j = i + 1; j < solid.Length; j++)
                    if (!solid[i].isTrigger && !solid[j].isTrigger && (solid[i].attachedRigidbody != null || solid[j].attachedRigidbody != null)
                        && solid[i].bounds.Intersects(solid[j].bounds)) hits.Add((solid[i], solid[j]));
            foreach (var (a, b) in hits.Where(p => !colliding.Contains(p)).ToArray())
            {
                if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
            }
            colliding = hits;

            var before = touching;
            touching = now;
            foreach (var pair in now) Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in before) if (!now.Contains(pair) && !pair.a.destroyed && !pair.b.destroyed) Send(pair, "OnTriggerExit");

            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                var cam = Camera.main;
                var hit = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
                pressed = hit != null ? hit.gameObject
                    : Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit3, 100f) ? hit3.collider.gameObject : null;
                pressed?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (pressed != null && !pressed.destroyed && Input.GetMouseButton(0)) pressed.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                if (!pressed.destroyed) pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                pressed = null;
            }
        }

        /// <summary>Two touching colliders, in one order whatever order the hierarchy lists them in (a collider moved under another stays the same pair).</summary>
        static (Component, Component) Pair(Component a, Component b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        /// <summary>A 2D collider's box: its size or radius, scaled by its object.</summary>
        static Bounds Box(Collider2D c)
        {
            var scale = c.transform.lossyScale;
            Vector2 size = c is BoxCollider2D box ? Vector2.Scale(box.size, scale)
                : c is CircleCollider2D circle ? Vector2.one * 2 * circle.radius * Math.Abs(scale.x)
                : Vector2.one * Math.Max(scale.x, scale.y);
            return new Bounds(c.Center, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 1));
        }

        static void Send((Component a, Component b) pair, string message)
        {
            var suffix = pair.a is Collider2D ? "2D" : "";
            if (pair.a.gameObject.activeInHierarchy) pair.a.gameObject.SendMessage(message + suffix, pair.b, SendMessageOptions.DontRequireReceiver);
            if (!pair.b.destroyed && pair.b.gameObject.activeInHierarchy) pair.b.gameObject.SendMessage(message + suffix, pair.a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
