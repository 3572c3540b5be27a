// Stand-in for the game engine's scripting API (UnityEngine): the engine's frame loop, messages, coroutines,
// cloning, scenes and assets, driven by the host program (the example or the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the engine imitation for a host program. RunFrame advances time by a fixed step,
    /// flushes queued destroys and the Exit messages of last frame's contacts, and calls Start,
    /// FixedUpdate, Update and LateUpdate by reflection on live behaviours. It then steps
    /// coroutines, runs end-of-frame coroutines, applies due delayed destroys and loads any
    /// requested scene. GameObject and MonoBehaviour fill the shared lists of objects, behaviours
    /// and coroutines, and Reset clears them, along with time and input, between runs. Clone copies
    /// a hierarchy, then its fields, then places and activates it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static string pendingScene;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static float fixedTimeLeft;
        static bool inEndOfFrame;
        static readonly List<Action> exits = new List<Action>();
        public const float FrameTime = 1f / 60f;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterAsset(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }
        public static GameObject NewAsset(string name) { return new GameObject(name) { asset = true }; }
        public static GameObject NewAsset(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static void Run(float seconds) { for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) RunFrame(); }

        public static void RunFrame()
        {
            Time.frameCount++;
            // Every frame lasts exactly FrameTime scaled by timeScale, whereas Unity's deltaTime
            // follows real elapsed time.
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            FlushDestroys();
            foreach (var exit in exits.ToArray()) { exits.Remove(exit); exit(); }
            StartAll();
            float frameDelta = Time.deltaTime;
            fixedTimeLeft += frameDelta;
            Time.deltaTime = Time.fixedDeltaTime;
            // At most ten fixed steps run per frame, and the clamp below drops leftover time
            // beyond one step; Unity instead catches up, bounding each frame's catch-up by
            // Time.maximumDeltaTime.
            for (int i = 0; i < 10 && Time.fixedDeltaTime > 0f && fixedTimeLeft >= Time.fixedDeltaTime - 1e-5f; i++)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            fixedTimeLeft = Math.Max(0f, Math.Min(fixedTimeLeft, Time.fixedDeltaTime));
            Time.deltaTime = frameDelta;
            StartAll();
            CallAll("Update");
            foreach (var c in coroutines.ToArray()) if (Ready(c)) Step(c);
            CallAll("LateUpdate");
            inEndOfFrame = true;
            foreach (var c in coroutines.ToArray())
                if (c.wait is WaitForEndOfFrame && c.endOfFrame <= Time.frameCount && Alive(c)) Step(c);
            inEndOfFrame = false;
            EndFrame();
        }

        static void EndFrame()
        {
            foreach (var d in delayedDestroys.ToArray())
                if (d.Value <= Time.time) { delayedDestroys.Remove(d); pendingDestroys.Add(d.Key); }
            FlushDestroys();
            if (pendingScene != null) LoadScene();
        }

        // Destroys asked for between frames (by the host's input) belong to the frame before.
        static void FlushDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                var o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.asset && !g.kept).ToArray()) DestroyNow(go);
            delayedDestroys.RemoveAll(d => !d.Key);
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0f;
            Action build;
            if (scenes.TryGetValue(name, out build)) Run(build, "building scene " + name);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
            foreach (var op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            var op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.asset).ToArray()) DestroyNow(go);
            coroutines.Clear();
            pendingDestroys.Clear();
            delayedDestroys.Clear();
            pendingScene = null;
            pendingOps.Clear();
            exits.Clear();
            fixedTimeLeft = 0f;
            Time.time = Time.unscaledTime = Time.timeSinceLevelLoad = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = FrameTime;
            Time.frameCount = 0;
            Application.loadedLevelName = null;
            Input.Clear();
            PlayerPrefs.Reload();
        }

        // Physics' part: both objects touched; each gets the collision messages about the other.
        public static void Collide(GameObject a, GameObject b)
        {
            var ra = a.GetComponentInParent<Rigidbody2D>();
            var rb = b.GetComponentInParent<Rigidbody2D>();
            Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
            // The contact point is the midpoint of the two transforms' positions, and Collision2D
            // takes the normal from the line between their centres, not from collider shapes as
            // Unity's physics does.
            Vector2 at = (a.transform.position + b.transform.position) / 2f;
            var ca = new Collision2D(a, b, vb - va, at);
            var cb = new Collision2D(b, a, va - vb, at);
            Contact(a, b, "OnCollision", ca, cb);
        }

        // A reported contact is brief: Enter and Stay now, Exit at the start of the next frame.
        static void Contact(GameObject a, GameObject b, string kind, object forA, object forB)
        {
            foreach (var phase in new[] { "Enter2D", "Stay2D" })
            {
                SendPhysics(a, kind + phase, forA);
                SendPhysics(b, kind + phase, forB);
            }
            exits.Add(() => { SendPhysics(a, kind + "Exit2D", forA); SendPhysics(b, kind + "Exit2D", forB); });
        }

        // Physics' part: the two objects overlap; each gets the trigger messages with the other's collider.
        public static void Trigger(GameObject a, GameObject b)
        {
            Contact(a, b, "OnTrigger", b.GetComponent<Collider2D>(), a.GetComponent<Collider2D>());
        }

        // Goes to the object and, as with the engine's physics, to the object holding its body, if another.
        static void SendPhysics(GameObject target, string message, object arg)
        {
            if (!target) return;
            var body = target.GetComponentInParent<Rigidbody2D>();
            foreach (var go in new[] { target, body != null ? body.gameObject : null }.Distinct())
                if (go != null && go.Live)
                    foreach (var m in go.components.OfType<MonoBehaviour>().ToArray()) Send(m, message, true, arg);
        }

        // ---- messages ----

        // The message method with the most parameters up to maxArgs, public or not, cached per type.
        static MethodInfo Method(Type type, string name, int maxArgs)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            string key = name + "/" + maxArgs;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                found = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= maxArgs)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return byName[key] = found;
        }

        // Calls the message on the behaviour if it has it; returns whether it had it.
        internal static bool Send(Behaviour b, string name) { return Send(b, name, false, null); }
        internal static bool Send(Behaviour b, string name, bool hasArg, object arg)
        {
            var m = Method(b.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return false;
            object result = null;
            Run(() => result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }), name + " of " + b.GetType().Name);
            if (result is IEnumerator && b is MonoBehaviour && b && b.gameObject.Live) ((MonoBehaviour)b).StartCoroutine((IEnumerator)result);
            return true;
        }

        static void Run(Action action, string what)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // An exception in a message or coroutine is printed to standard error and the
                // frame continues; Unity logs it to its console instead.
                Console.Error.WriteLine("Exception in " + what + ": " + e);
            }
        }

        static void CallAll(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabled && b.go.Live) Send(b, name);
        }

        static void StartAll()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.awoken && b.enabled && b.go.Live) { b.started = true; Send(b, "Start"); }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b && b.go.Live) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enabledCalled || !b.enabled) return;
            b.enabledCalled = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            Send(b, "OnDisable");
        }

        // The object became active in a scene: Awake and OnEnable down its hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                if (!go.Live) return;
                if (b) Wake(b);
            }
            foreach (var child in go.transform.children.ToArray())
                if (go.Live && child.gameObject.activeSelf) Activate(child.gameObject);
        }

        // The object stopped being active: OnDisable down its hierarchy, its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray()) Disable(b);
            StopCoroutines(c => c.owner.go == go);
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        // ---- destroying ----

        internal static bool RefuseAsset(Object o)
        {
            var go = o is Component ? ((Component)o).go : o as GameObject;
            if (go == null || !go.IsAsset) return false;
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            return true;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            var go = o as GameObject;
            var c = o as Component;
            if (c is Transform) go = c.go;
            if (go != null)
            {
                if (go.Live) Deactivate(go);
                Destroyed(go);
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
            }
            else if (c != null)
            {
                var b = c as Behaviour;
                if (b != null) { Disable(b); if (b.awoken) Finish(b); }
                c.go.components.Remove(c);
                Gone(c);
            }
            else o.destroyed = true;
        }

        static void Destroyed(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray()) if (b.awoken) Finish(b);
            foreach (var child in go.transform.children.ToArray()) Destroyed(child.gameObject);
            foreach (var c in go.components) Gone(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour) behaviours.Remove((Behaviour)c);
        }

        static void Finish(Behaviour b)
        {
            Send(b, "OnDestroy");
            StopCoroutines(c => c.owner == b);
        }

        // ---- coroutines ----

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static bool Alive(Coroutine c) { return !c.done && c.owner && c.owner.go.Live; }

        static bool Ready(Coroutine c)
        {
            if (!Alive(c) || c.steppedFrame == Time.frameCount) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.until;
            if (c.wait is WaitForEndOfFrame) return false;
            if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
            if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
            // A yielded enumerator is advanced here by one MoveNext per frame, ignoring whatever
            // it yields, so a WaitForSeconds inside it takes one frame; Unity runs it as a nested
            // coroutine that honours its own yields.
            if (c.wait is IEnumerator) return !((IEnumerator)c.wait).MoveNext();
            return true;
        }

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            bool more = false;
            Run(() => more = c.routine.MoveNext(), "coroutine of " + c.owner.GetType().Name);
            if (!more || c.done)
            {
                c.done = true;
                coroutines.Remove(c);
                foreach (var waiting in coroutines.Where(w => w.wait == c).ToArray()) if (Alive(waiting)) Step(waiting);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
            c.endOfFrame = Time.frameCount + (inEndOfFrame ? 1 : 0);
        }

        // ---- Instantiate ----

        sealed class Identity : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Action<Transform> place) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original is Component ? ((Component)(Object)original).go : original as GameObject;
            if (sourceGo == null) return (T)CopyObject(original, new Dictionary<Object, Object>(new Identity()));
            var map = new Dictionary<Object, Object>(new Identity());
            var root = CloneTree(sourceGo, map);
            root.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            var src = sourceGo.transform;
            root.transform.localScale = src.localScale;
            if (parent != null && !worldPositionStays)
            {
                root.transform.SetParent(parent, false);
                root.transform.localPosition = src.localPosition;
                root.transform.localRotation = src.localRotation;
            }
            else
            {
                root.transform.position = src.position;
                root.transform.rotation = src.rotation;
                if (parent != null) root.transform.SetParent(parent, true);
            }
            if (place != null) place(root.transform);
            if (root.Live) Activate(root);
            return (T)map[original];
        }

        // Copies the hierarchy and makes its components, without messages; fields come later.
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var rect = src.transform as RectTransform;
            var go = rect != null ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.selfActive = src.selfActive;
            map[src] = go;
            var t = go.transform;
            map[src.transform] = t;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            if (rect != null) ((RectTransform)t).sizeDelta = rect.sizeDelta;
            foreach (var c in src.components)
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            foreach (var child in src.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = t;
                t.children.Add(childCopy.transform);
            }
            return go;
        }

        static readonly Type[] baseTypes = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Field values as the engine's serializer carries them: the game's classes keep their public and
        // [SerializeField] fields (others keep what their constructor gives); the engine's own classes keep all.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            for (var t = from.GetType(); !baseTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (t.Assembly == typeof(Object).Assembly || Serialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return false;
            var t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string)
                || !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.IsSerializable || t.Assembly == typeof(Object).Assembly);
        }

        // References into the cloned hierarchy point at the clones; arrays, lists and serializable objects are copied.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone, whereas Unity's serializer gives null fields
            // of plain serializable classes a fresh instance.
            if (v == null || v is string || v is Delegate || v is Type || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            Object mapped;
            if (v is Object) return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            var type = v.GetType();
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                // Arrays of more than one dimension are shallow-cloned here, though Unity's
                // serializer does not carry them at all.
                for (int i = 0; a.Rank == 1 && i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth));
                return list;
            }
            // Beyond seven levels of nesting, the object is shared with the original instead of
            // copied, while Unity's serializer copies nested classes down to its own limit of ten
            // levels.
            if (type.IsValueType || depth >= 7 || !(type.IsSerializable || type.Assembly == typeof(Object).Assembly)) return v;
            return CopyObject(v, map, depth + 1);
        }

        static object CopyObject(object v, Dictionary<Object, Object> map, int depth = 0)
        {
            var type = v.GetType();
            object copy;
            if (type.Assembly == typeof(Object).Assembly)
                copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            else if (type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
                copy = Activator.CreateInstance(type, true);
            else copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            if (copy is Object) ((Object)copy).destroyed = false;
            CopyFields(v, copy, map, depth);
            return copy;
        }
    }
}
