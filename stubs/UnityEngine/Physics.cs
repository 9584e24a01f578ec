// Stand-in for the Unity engine: Physics, minimal (box overlaps after each fixed step, Linecast)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        sealed class PairComparer : IEqualityComparer<KeyValuePair<Collider, Collider>>
        {
            public bool Equals(KeyValuePair<Collider, Collider> a, KeyValuePair<Collider, Collider> b)
            {
                return ReferenceEquals(a.Key, b.Key) && ReferenceEquals(a.Value, b.Value);
            }

            public int GetHashCode(KeyValuePair<Collider, Collider> p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Key) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Value);
            }
        }

        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>(new PairComparer());

        internal static void Reset()
        {
            touching.Clear();
        }

        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider && !c.isDestroyed && ((Collider)c).enabled) list.Add((Collider)c);
            }
            return list;
        }

        // The object whose Rigidbody or CharacterController moves this collider, or null.
        static GameObject Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>() != null || t.gameObject.GetComponent<CharacterController>() != null) return t.gameObject;
            return null;
        }

        /// <summary>
        /// Colliders are tested as their world-aligned bounding boxes with a 1e-4 slack, not as
        /// their true shapes as in Unity, and Linecast tests the same boxes.
        /// </summary>
        static bool Overlap(Bounds a, Bounds b)
        {
            const float e = 1e-4f;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x + e && bmin.x < amax.x + e && amin.y < bmax.y + e && bmin.y < amax.y + e && amin.z < bmax.z + e && bmin.z < amax.z + e;
        }

        // After each fixed step: pairs that start to touch get OnTriggerEnter or OnCollisionEnter,
        // trigger pairs that part get OnTriggerExit; a pair whose collider is gone ends silently.
        internal static void Step()
        {
            // Unity also sends OnTriggerStay, OnCollisionStay and OnCollisionExit, which this stub
            // never sends.
            List<Collider> all = Colliders();
            Dictionary<Collider, GameObject> body = new Dictionary<Collider, GameObject>(ReferenceEqualityComparer.Instance);
            Dictionary<Collider, Bounds> box = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
            foreach (Collider c in all)
            {
                body[c] = Body(c);
                box[c] = c.WorldBounds();
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>(new PairComparer());
            List<KeyValuePair<Collider, Collider>> began = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    GameObject ba = body[a], bb = body[b];
                    if ((ba == null && bb == null) || (ba != null && ReferenceEquals(ba, bb))) continue;
                    if (!Overlap(box[a], box[b])) continue;
                    KeyValuePair<Collider, Collider> p = new KeyValuePair<Collider, Collider>(a, b);
                    KeyValuePair<Collider, Collider> q = new KeyValuePair<Collider, Collider>(b, a);
                    now.Add(p);
                    if (!touching.Contains(p) && !touching.Contains(q)) began.Add(p);
                    else if (touching.Contains(q)) { now.Remove(p); now.Add(q); }
                }
            }
            List<KeyValuePair<Collider, Collider>> ended = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> p in touching)
                if (!now.Contains(p) && box.ContainsKey(p.Key) && box.ContainsKey(p.Value)) ended.Add(p);
            touching = now;
            foreach (KeyValuePair<Collider, Collider> p in began)
            {
                if (!Valid(p.Key) || !Valid(p.Value)) continue;
                if (p.Key.isTrigger || p.Value.isTrigger)
                {
                    Send(p.Key, body[p.Key], "OnTriggerEnter", p.Value);
                    Send(p.Value, body[p.Value], "OnTriggerEnter", p.Key);
                }
                else
                {
                    Send(p.Key, body[p.Key], "OnCollisionEnter", new Collision(p.Value));
                    Send(p.Value, body[p.Value], "OnCollisionEnter", new Collision(p.Key));
                }
            }
            foreach (KeyValuePair<Collider, Collider> p in ended)
            {
                if (!Valid(p.Key) || !Valid(p.Value) || !(p.Key.isTrigger || p.Value.isTrigger)) continue;
                Send(p.Key, body[p.Key], "OnTriggerExit", p.Value);
                Send(p.Value, body[p.Value], "OnTriggerExit", p.Key);
            }
        }

        static bool Valid(Collider c)
        {
            return c.enabled && Engine.IsLive(c);
        }

        // To the collider's object, and to the object of its body when that is another one.
        static void Send(Collider c, GameObject body, string message, object arg)
        {
            Engine.SendMessage(c.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
            if (body != null && !ReferenceEquals(body, c.gameObject))
                Engine.SendMessage(body, message, arg, true, SendMessageOptions.DontRequireReceiver);
        }

        // CharacterController.Move downwards: the highest top of a solid collider the controller
        // overlaps horizontally after the move, between its feet (plus its step) and where the
        // move would put them; null when there is none.
        internal static float? GroundUnder(CharacterController cc, Vector3 motion)
        {
            Bounds me = cc.WorldBounds();
            float feet = me.min.y, reach = feet + motion.y;
            Vector3 min = me.min + new Vector3(motion.x, 0f, motion.z), max = me.max + new Vector3(motion.x, 0f, motion.z);
            GameObject own = Body(cc);
            float? best = null;
            if (cc.gameObject.isPrefab) return null;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || ReferenceEquals(c, cc) || (own != null && ReferenceEquals(Body(c), own))) continue;
                Bounds b = c.WorldBounds();
                float top = b.max.y;
                if (b.min.x >= max.x || min.x >= b.max.x || b.min.z >= max.z || min.z >= b.max.z) continue;
                if (top > feet + cc.stepOffset || top < reach) continue;
                if (!best.HasValue || top > best.Value) best = top;
            }
            return best;
        }

        // The nearest collider the segment enters (triggers too, as Unity 3 and 4 do).
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 d = end - start;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.WorldBounds();
                float t0 = 0f, t1 = 1f;
                bool miss = false, inside = true;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float s = start[k], dk = d[k], lo = b.min[k], hi = b.max[k];
                    if (s < lo || s > hi) inside = false;
                    if (Math.Abs(dk) < 1e-12f)
                    {
                        if (s < lo || s > hi) miss = true;
                        continue;
                    }
                    float ta = (lo - s) / dk, tb = (hi - s) / dk;
                    if (ta > tb) { float x = ta; ta = tb; tb = x; }
                    if (ta > t0) t0 = ta;
                    if (tb < t1) t1 = tb;
                    if (t0 > t1) miss = true;
                }
                if (miss || inside || t0 >= best) continue;
                best = t0;
                hitInfo.hitCollider = c;
                hitInfo.point = start + d * t0;
                hitInfo.distance = d.magnitude * t0;
            }
            return hitInfo.hitCollider != null;
        }
    }
}
