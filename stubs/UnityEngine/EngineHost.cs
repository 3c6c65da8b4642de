// Stand-in for the Unity engine: the host loop. Messages by name, frames and time, coroutines,
// Instantiate and Destroy, scenes, and the calls the player makes to do the engine's host part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine's host loop for game scripts over shared static lists. Build and Frame drive
    /// Awake, OnEnable and Start, then FixedUpdate, Update, coroutines, LateUpdate, and
    /// end-of-frame destruction and level loading. Clone copies object trees for Instantiate.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unlike Unity, which refuses to start a coroutine on an inactive game object and logs an
        /// error, this stub starts it and runs its first step anyway.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            EngineHost.StartRoutine(this, (IEnumerator)EngineHost.Method(GetType(), methodName, 0).Invoke(this, null), methodName);

        public void StopCoroutine(IEnumerator routine) => EngineHost.routines.ForEach(r => r.stopped |= r.it == routine);
        public void StopCoroutine(string methodName) =>
            EngineHost.routines.ForEach(r => r.stopped |= r.owner == this && r.name == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal string name;
        internal int frame;
        internal float time;
        internal WWW www;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class EngineHost
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(int frame, Action act)> later = new List<(int, Action)>();
        internal static List<Component> pending;
        internal static bool buildingAssets;
        static float fixedClock;
        static string levelToLoad;

        /// <summary>Scene builders by name, and the assets Resources.Load finds by path.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static string loadedLevelName { get; private set; }
        /// <summary>Exceptions thrown by game code during messages, logged and counted as the engine does.</summary>
        public static int exceptions;

        /// <summary>The live objects at the top of the scene, in creation order.</summary>
        public static GameObject[] Roots() =>
            components.OfType<Transform>().Where(t => t._parent == null && !t.Dead && !t.gameObject.asset).Select(t => t.gameObject).ToArray();

        /// <summary>Builds objects as assets (prefabs): never awakened, updated or shown.</summary>
        public static void BuildAssets(Action build)
        {
            buildingAssets = true;
            try { build(); } finally { buildingAssets = false; }
        }

        /// <summary>Builds objects together, then awakens them in creation order, as a scene load does.</summary>
        public static void Build(Action build)
        {
            var outer = pending;
            var mine = pending = new List<Component>();
            try { build(); } finally { pending = outer; }
            foreach (var c in mine) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (pending != null) { pending.Add(c); return; }
            if (c.awoken || c.Dead || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake");
            if (!(c is Behaviour b) || b.enabled) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.OnEnabled();
            Send(c, "OnEnable");
        }

        internal static void Activate(GameObject g)
        {
            if (!g.active) return;
            foreach (var c in g.components.ToArray())
                if (!c.awoken) Wake(c);
                else if (!(c is Behaviour b) || b.enabled) Enable(c);
            foreach (var child in g.transform.children.ToArray()) Activate(child.gameObject);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived method of that name, as the engine finds message receivers.
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= args)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, args)] = found;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            exceptions++;
            Console.WriteLine("Exception: " + e);
        }

        static bool Live(Component c) => !c.Dead && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static T[] Live<T>() where T : Component => components.OfType<T>().Where(Live).ToArray();

        static void Broadcast(string name, params object[] args)
        {
            foreach (var c in Live<MonoBehaviour>())
                if (!c.started && Live(c)) { c.started = true; Send(c, "Start"); }
            foreach (var c in Live<MonoBehaviour>()) if (c.started && Live(c)) Send(c, name, args);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator it, string name)
        {
            var r = new Coroutine { owner = owner, it = it, name = name };
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { r.stopped = true; return; }
            r.frame = Time.frameCount + 1;
            // Only WaitForSeconds and WWW hold a routine longer. Any other yielded value,
            // including a Coroutine or WaitForEndOfFrame, resumes it on the next frame here,
            // whereas Unity waits for a yielded Coroutine to finish and resumes WaitForEndOfFrame
            // at the end of the same frame.
            r.time = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.www = r.it.Current as WWW;
        }

        /// <summary>Runs one frame of 1/60 s of unscaled time.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Time.deltaTime = dt;
            }
            Broadcast("Update");
            foreach (var r in routines.ToArray())
                if (r.stopped || r.owner.Dead || !r.owner.gameObject.activeInHierarchy) r.stopped = true;
                else if (Time.frameCount >= r.frame && Time.time >= r.time && (r.www == null || r.www.isDone)) Step(r);
            routines.RemoveAll(r => r.stopped);
            foreach (var a in Live<Animator>()) a.Tick();
            Broadcast("LateUpdate");
            Renderer.UpdateVisibility();
            foreach (var (frame, act) in later.Where(l => l.frame <= Time.frameCount).ToArray())
            {
                later.Remove((frame, act));
                act();
            }
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                var (obj, at) = destroyQueue[i];
                if (at > Time.time) continue;
                destroyQueue.RemoveAt(i--);
                if (obj is GameObject g) DestroyTree(g);
                else if (obj is Component c && !c.Dead) DestroyComponent(c);
            }
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                foreach (var g in Roots().Where(g => !g.kept)) DestroyTree(g);
                destroyQueue.Clear();
                loadedLevelName = name;
                Build(scenes[name]);
            }
            components.RemoveAll(c => c.Dead);
        }

        static void DestroyComponent(Component c)
        {
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void DestroyTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in g.components.ToArray()) if (c.awoken) Send(c, "OnDestroy");
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            g.transform.SetParent(null, false);
        }

        internal static void LoadLevel(string name) => levelToLoad = name;

        /// <summary>The app going to the background (true) or coming back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var c in Live<MonoBehaviour>()) Send(c, "OnApplicationPause", paused);
        }

        /// <summary>Forgets every object and resets time and input, for a fresh start in one process.</summary>
        public static void Reset()
        {
            foreach (var g in Roots()) DestroyTree(g);
            components.RemoveAll(c => !c.gameObject.asset);
            routines.Clear();
            destroyQueue.Clear();
            later.Clear();
            levelToLoad = null;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.acceleration = Vector3.zero;
            Physics2D.contacts.Clear();
        }

        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(original, null, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                    CopyFields(pair.Key, pair.Value, map);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name unchanged, whereas Unity's Instantiate appends
            // "(Clone)" to it.
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag;
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform rt) ((RectTransform)g.transform).sizeDelta = rt.sizeDelta;
            g.transform.SetParent(parent, false);
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = copy;
                Wake(copy);
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        // Copies what the engine would serialize: the game scripts' public fields and the engine parts' state,
        // pointing references inside the copied tree at the copies.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Unlike Unity's serialization, private fields of game scripts are skipped
                    // even when marked [SerializeField], and public ones are copied even when
                    // marked [NonSerialized].
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic) continue;
                    object v = f.GetValue(src);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    else if (v is Events.UnityEventBase ev) v = ev.CopyFor(x => x is Object k && map.TryGetValue(k, out var m) ? m : x);
                    else if (v is Object[] arr)
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out var m)) copy[i] = m;
                        v = copy;
                    }
                    // Reference values other than engine objects, their arrays and events are
                    // assigned as they are, so a List or a [Serializable] class instance is shared
                    // between original and copy, whereas Unity's Instantiate gives the copy its
                    // own deserialized copy.
                    f.SetValue(dst, v);
                }
        }
    }
}
