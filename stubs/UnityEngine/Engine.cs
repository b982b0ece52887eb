// Stand-in for the Unity engine's player loop (the host engine is not shipped here): lifecycle messages,
// Invoke, coroutines, end-of-frame destroys, Instantiate's copy and scene loads. Engine.Run is the one public
// entry that runs the loop at a fixed frame step; the example and the tests use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time, repeat;
            public Invocation(MonoBehaviour target, string method, float time, float repeat)
            {
                this.target = target; this.method = method; this.time = time; this.repeat = repeat;
            }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Action, float>> later = new List<KeyValuePair<Action, float>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float fixedTime;

        /// <summary>Every Debug.Log line, in order.</summary>
        public static List<string> log = new List<string>();
        /// <summary>Errors logged and exceptions thrown by script callbacks.</summary>
        public static List<string> errors = new List<string>();
        /// <summary>Also print the log to the console.</summary>
        public static bool echo;
        /// <summary>Builds a loaded scene's objects (scenes are not shipped): called with the scene's name.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Runs the loop for the given real time at a fixed frame step.</summary>
        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = 0, n = Mathf.RoundToInt(seconds / step); i < n; i++) Frame(step);
        }

        /// <summary>Runs frames until the condition holds or the time is up; returns the condition.</summary>
        public static bool RunUntil(Func<bool> done, float seconds = 10f, float step = 0.02f)
        {
            for (int i = 0, n = Mathf.RoundToInt(seconds / step); i < n && !done(); i++) Frame(step);
            return done();
        }

        /// <summary>Marks a built object as a prefab: an asset outside the scene until instantiated.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            Sync(root);
            return root;
        }

        /// <summary>Drops every object and all loop state, for a fresh start: a new run that reads PlayerPrefs again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear(); later.Clear();
            log.Clear(); errors.Clear();
            Time.Reset();
            fixedTime = 0;
            Input.Reset();
            GUI.clicks.Clear();
            Resources.cache.Clear();
            PlayerPrefs.Reload();
            // Seeded with 1 so every run repeats the same numbers; Unity seeds its generator
            // afresh on each start.
            Random.InitState(1);
            SceneManager.Reset();
            // Platform and language are fixed values here, while Unity reports those of the device
            // the player runs on.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.systemLanguage = SystemLanguage.English;
            sceneBuilder = null;
        }

        internal static void Later(Action a, float unscaledDelay = 0) { later.Add(new KeyValuePair<Action, float>(a, Time.unscaledTime + unscaledDelay)); }

        public static void Frame(float step = 0.02f)
        {
            Time.Advance(step);
            Call("Start", b => !b.started, b => b.started = true);
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Call("FixedUpdate");
            }
            Call("Update");
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
                if (c.frame != Time.frameCount && (c.waiting == null || c.waiting())) Step(c);
            foreach (var a in later.Where(a => a.Value <= Time.unscaledTime).ToArray())
            {
                later.Remove(a);
                Guard(a.Key);
            }
            Call("LateUpdate");
            SceneManager.Progress();
            Call("OnGUI");
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            Input.EndFrame();
            GUI.clicks.Clear();
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene && g.activeInHierarchy).ToArray(); }

        static void Call(string message, Func<Behaviour, bool> filter = null, Action<Behaviour> before = null)
        {
            foreach (Behaviour b in SceneObjects().SelectMany(g => g.components).OfType<Behaviour>().ToArray())
            {
                if (!b.enabled || !b.owner.lifeActive || b.dead || (filter != null && !filter(b))) continue;
                if (message != "Start" && !b.started) continue;
                before?.Invoke(b);
                Send(b, message);
            }
        }

        static void Send(Component c, string message)
        {
            MethodInfo m = FindMessage(c.GetType(), message, null);
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            });
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name + "/" + (arg == null ? "" : arg.GetType().FullName);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(flags).Where(m => m.Name == name).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                    ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methods[key] = found;
        }

        /// <summary>Brings the lifecycle of a hierarchy in line with its active state (Awake, OnEnable, OnDisable).</summary>
        internal static void Sync(GameObject go)
        {
            bool active = go.inScene && go.activeInHierarchy;
            if (active != go.lifeActive)
            {
                go.lifeActive = active;
                if (!active) coroutines.RemoveAll(c => ReferenceEquals(c.owner.owner, go));
                foreach (Component c in go.components.ToArray())
                    if (go.lifeActive == active) SyncComponent(c);
            }
            foreach (Transform child in go.transform) Sync(child.gameObject);
        }

        internal static void SyncComponent(Component c)
        {
            var b = c as Behaviour;
            if (b == null || c.dead) return;
            if (c.owner.lifeActive && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool on = c.owner.lifeActive && b.enabled && !c.dead;
            if (on == b.enableCalled) return;
            b.enableCalled = on;
            Send(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go != null)
            {
                // Destroying an asset is silently ignored in this stub; Unity also refuses, but
                // logs an error.
                if (go.asset) return;
                go.lifeActive = false;
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            var comp = (Component)obj;
            if (comp is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Send(b, "OnDisable");
            }
            if (comp.awoken) Send(comp, "OnDestroy");
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, comp));
            invokes.RemoveAll(i => ReferenceEquals(i.target, comp));
            comp.owner.components.Remove(comp);
            comp.destroyed = true;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat;
                else invokes.Remove(i);
                if (i.target.dead) { invokes.Remove(i); continue; }
                MethodInfo m = FindMessage(i.target.GetType(), i.method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.method + " couldn't be called.");
                else Guard(() => m.Invoke(i.target, null));
            }
        }

        /// <summary>Runs a coroutine to its next yield and decides what it waits for.</summary>
        internal static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.waiting = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!coroutines.Contains(c)) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) { float t = Time.time + w.seconds; c.waiting = () => Time.time >= t - 1e-5f; }
                else if (y is WaitForSecondsRealtime r) { float t = Time.unscaledTime + r.seconds; c.waiting = () => Time.unscaledTime >= t - 1e-5f; }
                else if (y is Coroutine other) c.waiting = () => !coroutines.Contains(other);
                else if (y is AsyncOperation op) c.waiting = () => op.isDone;
                // Any other yielded value, null included, resumes on the next frame just after
                // Update; Unity instead resumes WaitForFixedUpdate after the physics step and
                // WaitForEndOfFrame after rendering.
                return;
            }
            coroutines.Remove(c);
        }

        /// <summary>Unity's serializer never leaves a serialized list, array, string, event or serializable class null.</summary>
        internal static void InitSerialized(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType) continue;
                object v = NewSerialized(f.FieldType, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object NewSerialized(Type t, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            // Nesting stops past depth 6 here, while Unity's serializer allows 10 levels.
            if (typeof(Object).IsAssignableFrom(t) || depth > 6) return null;
            if (typeof(UnityEventBase).IsAssignableFrom(t) || IsList(t)) return Activator.CreateInstance(t);
            if (!t.IsSerializable || t.IsAbstract) return null;
            object o = Activator.CreateInstance(t, true);
            InitSerialized(o, depth + 1);
            return o;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        /// <summary>Instantiate: copies the hierarchy, its serialized fields and its references into the copy.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (position.HasValue)
            {
                // The given position and rotation are set as local values, and the parent is then
                // attached with worldPositionStays false, so they end up relative to the parent;
                // Unity's Instantiate places them in world space.
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation.Value;
            }
            copy.asset = false;
            if (parent != null) copy.transform.SetParent(parent, false);
            else Sync(copy);
            return map[original];
        }

        /// <summary>A new object outside the scene, to be filled without lifecycle messages.</summary>
        internal static GameObject NewAsset(string name)
        {
            var go = new GameObject(name) { asset = true };
            go.lifeActive = false;
            return go;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = NewAsset(src.name);
            copy.tag = src.tag;
            copy.layer = src.layer;
            copy.isStatic = src.isStatic;
            copy.activeSelfValue = src.activeSelfValue;
            map[src] = copy;
            map[src.transform] = copy.transform;
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localRotation = src.transform.localRotation;
            copy.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.owner = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                    if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                }
            foreach (Transform child in src.transform)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.asset = false;
                cg.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
            InitSerialized(to, depth);
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || type.IsPrimitive || type.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            // A copied UnityEvent starts with no listeners here, while Unity's Instantiate carries
            // over its persistent listeners.
            if (v is UnityEventBase || depth > 6) return Activator.CreateInstance(v.GetType());
            if (v is Array a)
            {
                Type et = type.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                return copy;
            }
            if (IsList(type))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) list.Add(CopyValue(e, et, map, depth + 1));
                return list;
            }
            if (type.Namespace == "UnityEngine" && type.IsValueType) return v;
            // A field whose class is not marked serializable comes out null in the copy here;
            // Unity skips such a field and keeps whatever the copy's own construction gave it.
            if (!v.GetType().IsSerializable) return null;
            object c = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
