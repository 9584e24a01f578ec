// Stand-in for the Unity engine: the scene, the frame loop and the messages (internal)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> engineComponents = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyNow = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> destroyLater = new List<KeyValuePair<Object, double>>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pendingLoad, loadedLevelName = "";
        internal static int loadedLevel = -1, frame, exceptions;
        internal static bool holdMessages = true, quitRequested;
        internal static Action<string> levelLoaded;
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        // A shutdown first (OnDisable, OnDestroy to the live scripts, so their static hooks are
        // undone), then everything is dropped.
        internal static void Reset()
        {
            holdMessages = false;
            pendingLoad = null;
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.isDestroyed) DestroyImmediate(go);
            destroyLater.Clear();
            DestroyQueued();
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components) c.isDestroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            engineComponents.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyNow.Clear();
            destroyLater.Clear();
            sceneNames.Clear();
            builders.Clear();
            pendingLoad = null;
            loadedLevelName = "";
            loadedLevel = -1;
            frame = 0;
            exceptions = 0;
            holdMessages = true;
            quitRequested = false;
            levelLoaded = null;
            Physics.Reset();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.isDestroyed && !go.isPrefab) yield return go;
        }

        internal static bool IsLive(Component c)
        {
            return !c.isDestroyed && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy;
        }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        internal static bool HasMethod(MonoBehaviour b, string name)
        {
            return Methods(b.GetType(), name).Length > 0;
        }

        // Calls the method by name, with its parameter when it takes one; null when there is none.
        internal static object Call(MonoBehaviour b, string name, object arg, bool hasArg)
        {
            bool found;
            return Call(b, name, arg, hasArg, out found);
        }

        internal static object Call(MonoBehaviour b, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo pick = null;
            foreach (MethodInfo m in Methods(b.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    pick = m;
                    break;
                }
                if (ps.Length == 0 && pick == null) pick = m;
            }
            found = pick != null;
            if (pick == null) return null;
            try
            {
                return pick.Invoke(b, pick.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e, b.GetType().Name + "." + name);
                return null;
            }
        }

        // A message: a returned IEnumerator runs as a coroutine, as Unity does for Start and others.
        internal static bool Message(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            bool found;
            IEnumerator e = Call(b, name, arg, hasArg, out found) as IEnumerator;
            if (e != null) StartCoroutine(b, e);
            return found;
        }

        internal static void Report(Exception e, string where)
        {
            exceptions++;
            // Exceptions from messages, coroutines and engine updates are printed to standard
            // output and counted in exceptions instead of going to Unity's console log; the frame
            // carries on, as it does in Unity.
            Console.Out.WriteLine("Exception in " + where + ": " + e);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasArg, SendMessageOptions options)
        {
            if (go.isDestroyed || go.isPrefab || !go.activeInHierarchy) return;
            bool any = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.isDestroyed && Message((MonoBehaviour)c, name, value, hasArg)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(string name, object arg, bool hasArg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (IsLive(b) && b.awoken && HasMethod(b, name)) Message(b, name, arg, hasArg);
        }

        static void Each(string name, bool needStarted)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enabled && (b.started || !needStarted) && IsLive(b) && HasMethod(b, name)) Message(b, name);
        }

        // ---- activation ----

        internal static void Refresh(MonoBehaviour b)
        {
            if (holdMessages || b.isDestroyed || b.gameObject.isPrefab) return;
            bool act = b.gameObject.activeInHierarchy;
            if (act && !b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            bool want = act && b.enabled && !b.isDestroyed;
            if (want && !b.enableSent)
            {
                b.enableSent = true;
                Message(b, "OnEnable");
            }
            else if (!want && b.enableSent)
            {
                b.enableSent = false;
                Message(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy) StopCoroutines(b, c => true);
        }

        static void Tree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.transform.children) Tree(c.gameObject, into);
        }

        // Awake for all that became active, then OnEnable/OnDisable, over a tree.
        internal static void RefreshTree(GameObject root)
        {
            if (holdMessages || root.isPrefab) return;
            List<GameObject> gos = new List<GameObject>();
            Tree(root, gos);
            RefreshAll(gos);
        }

        static void RefreshAll(List<GameObject> gos)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in gos)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in list)
            {
                if (!b.awoken && !b.isDestroyed && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Message(b, "Awake");
                }
            }
            foreach (MonoBehaviour b in list) Refresh(b);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            // Only the first type a RequireComponent names is added here, and only when the
            // GameObject lacks it; Unity adds every type the attribute names, up to three.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.Attach(go);
            c.isDestroyed = false;
            go.components.Add(c);
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            else if (!(c is Transform)) engineComponents.Add(c);
        }

        // ---- finding ----

        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 && (!rooted || t.parent == null)) return go;
            }
            return null;
        }

        internal static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            found.CopyTo(result);
            return result;
        }

        // ---- destroying ----

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t > 0f) destroyLater.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            else if (!destroyNow.Contains(obj)) destroyNow.Add(obj);
        }

        static void DestroyQueued()
        {
            for (int i = destroyLater.Count - 1; i >= 0; i--)
            {
                if (destroyLater[i].Value <= Time.now + 1e-6)
                {
                    destroyNow.Add(destroyLater[i].Key);
                    destroyLater.RemoveAt(i);
                }
            }
            while (destroyNow.Count > 0)
            {
                Object o = destroyNow[0];
                destroyNow.RemoveAt(0);
                DestroyImmediate(o);
            }
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null) DestroyComponent(c);
                else obj.isDestroyed = true;
                return;
            }
            List<GameObject> gos = new List<GameObject>();
            Tree(go, gos);
            foreach (GameObject g in gos)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) EndBehaviour((MonoBehaviour)c);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.transform.parentTr = null;
            foreach (GameObject g in gos)
            {
                g.isDestroyed = true;
                foreach (Component c in g.components) Forget(c);
                objects.Remove(g);
            }
        }

        static void EndBehaviour(MonoBehaviour b)
        {
            if (b.isDestroyed) return;
            if (b.enableSent)
            {
                b.enableSent = false;
                Message(b, "OnDisable");
            }
            if (b.awoken) Message(b, "OnDestroy");
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour) EndBehaviour((MonoBehaviour)c);
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.isDestroyed = true;
            if (c is MonoBehaviour)
            {
                MonoBehaviour b = (MonoBehaviour)c;
                behaviours.Remove(b);
                StopCoroutines(b, x => true);
                invokes.RemoveAll(x => x.owner == b);
            }
            else engineComponents.Remove(c);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.isDestroyed || !owner.gameObject.activeInHierarchy || owner.gameObject.isPrefab)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = MethodNameOf(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static string MethodNameOf(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e, c.owner.GetType().Name + "." + c.methodName);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object y = c.routine.Current;
            c.resumeTime = -1;
            c.waitingFor = null;
            // Any other yielded value, null included, resumes in the next frame's RunCoroutines.
            // Unity resumes WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate
            // after the next fixed step; this stub makes no such distinction.
            c.readyFrame = frame + 1;
            if (y is WaitForSeconds) c.resumeTime = Time.now + ((WaitForSeconds)y).seconds;
            else if (y is Coroutine) c.waitingFor = (Coroutine)y;
            else if (y is IEnumerator) c.waitingFor = StartCoroutine(c.owner, (IEnumerator)y);
            if (c.waitingFor != null && c.waitingFor.done) c.waitingFor = null;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine w in coroutines.ToArray())
                if (w.waitingFor == c && !w.done) Advance(w);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == owner && which(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.waitingFor != null && !c.waitingFor.done) continue;
                if (frame < c.readyFrame || (c.resumeTime >= 0 && Time.now + 1e-5 < c.resumeTime)) continue;
                Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.method = method;
            i.due = Time.now + time;
            invokes.Add(i);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.due > Time.now + 1e-5) continue;
                invokes.Remove(i);
                // A name that matches no parameterless method does nothing here, while Unity logs
                // an error when Invoke cannot find the method.
                if (!i.owner.isDestroyed) Call(i.owner, i.method, null, false);
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (src == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root = CopyTree(src, null, map, sources);
            foreach (Component s in sources) Cloning.CopyFields(s, (Component)map[s], map);
            root.name = src.name + "(Clone)";
            if (place)
            {
                root.transform.localPos = position;
                root.transform.localRot = rotation;
            }
            RefreshTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            Transform t = go.transform, st = src.transform;
            map[st] = t;
            t.localPos = st.localPos;
            t.localRot = st.localRot;
            t.localScl = st.localScl;
            if (parent != null)
            {
                t.parentTr = parent;
                parent.children.Add(t);
            }
            foreach (Component s in src.components.ToArray())
            {
                if (s is Transform || s.isDestroyed) continue;
                Component c = s is MonoBehaviour ? (Component)Activator.CreateInstance(s.GetType(), true) : s.CloneComponent();
                if (c is MonoBehaviour) ((Behaviour)c).enabledFlag = ((Behaviour)s).enabledFlag;
                Attach(go, c);
                map[s] = c;
                sources.Add(s);
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, t, map, sources);
            return go;
        }

        internal static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
        }

        // ---- scenes and frames ----

        internal static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) sceneNames.Add(name);
            builders[name] = build;
        }

        internal static void RequestLoad(string name)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = name;
        }

        internal static void LoadNow(string name, bool first)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("No scene registered as '" + name + "'");
            if (!first)
            {
                foreach (GameObject go in LiveObjects())
                    if (go.transform.parent == null && !go.keepOnLoad && !go.isDestroyed) DestroyImmediate(go);
                DestroyQueued();
            }
            loadedLevel = sceneNames.IndexOf(name);
            loadedLevelName = name;
            holdMessages = true;
            try
            {
                builders[name]();
            }
            finally
            {
                holdMessages = false;
            }
            RefreshAll(new List<GameObject>(LiveObjects()));
            if (!first) Broadcast("OnLevelWasLoaded", loadedLevel, true);
            if (levelLoaded != null) levelLoaded(name);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || !b.awoken || !b.enabled || !IsLive(b)) continue;
                    b.started = true;
                    any = true;
                    Message(b, "Start");
                }
            }
        }

        internal static void Step()
        {
            frame++;
            Input.NextFrame();
            // Each frame lasts a fixed 1/targetFrameRate seconds, or 1/30 when no rate is set,
            // rather than the measured time between frames as in Unity. At 60 that is about 0.0167
            // s, which is then scaled by Time.scale into Time.delta.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.real += dt;
            Time.delta = dt * Time.scale;
            Time.now += Time.delta;
            RunStarts();
            if (Time.scale > 0f && Time.fixedDelta > 0f)
            {
                // Fixed steps catch up with no cap here, while Unity limits the time one frame may
                // cover by Time.maximumDeltaTime. Example: dt 1/30 with fixedDelta 0.02 runs one
                // step in the first frame and two in the second, which keeps fixedNow within one
                // step of now.
                while (Time.fixedNow + Time.fixedDelta <= Time.now + 1e-6)
                {
                    Time.fixedNow += Time.fixedDelta;
                    Time.inFixedStep = true;
                    try
                    {
                        Each("FixedUpdate", true);
                        Physics.Step();
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }
            }
            else Time.fixedNow = Time.now;
            Each("Update", true);
            foreach (Component c in engineComponents.ToArray())
            {
                if (c.isDestroyed || !IsLive(c) || (c is Behaviour && !((Behaviour)c).enabled)) continue;
                try
                {
                    c.EngineUpdate(Time.delta);
                }
                catch (Exception e)
                {
                    Report(e, c.GetType().Name + ".EngineUpdate");
                }
            }
            RunCoroutines();
            RunInvokes();
            Each("LateUpdate", true);
            DestroyQueued();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadNow(name, false);
            }
        }
    }
}
