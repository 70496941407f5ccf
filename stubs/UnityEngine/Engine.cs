// Engine stand-in: the player loop. It keeps the live objects, sends the engine's messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnLevelWasLoaded),
// steps coroutines, destroys objects at the end of the frame and loads scenes
// through the builders the host registers. The host drives it with Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static int order;
        internal static int buildingAsset;
        static int deferAwake;

        /// <summary>The scenes in build order; the host fills it with a builder for each.</summary>
        public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int pendingLevel = -1;
        internal static int loadedLevel = -1;
        internal static AsyncOperation pendingLoadOperation;

        /// <summary>Set by Application.Quit; the host ends its run when it sees it.</summary>
        public static bool quitRequested;

        /// <summary>Where exceptions from game code go (the frame goes on, as in the engine).</summary>
        public static Action<Exception> exceptionSink = e => Debug.sink("Exception: " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));

        static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int end = trace.IndexOf('\n');
            return (end < 0 ? trace : trace.Substring(0, end)).Trim();
        }

        internal static void Register(GameObject go)
        {
            go.sceneOrder = order++;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        /// <summary>Every live scene object, in creation order (for the host's listings).</summary>
        public static GameObject[] AllObjects()
        {
            return new List<GameObject>(LiveObjects()).ToArray();
        }

        static readonly List<GameObject> assets = new List<GameObject>();

        internal static GameObject FindAsset(string name) { return assets.Find(a => a.name == name); }

        /// <summary>Builds an asset (a prefab): objects made inside build are kept out of the scene and get no messages.</summary>
        public static GameObject MakeAsset(string name, Action<GameObject> build)
        {
            buildingAsset++;
            try
            {
                GameObject go = new GameObject(name);
                build?.Invoke(go);
                assets.Add(go);
                return go;
            }
            finally { buildingAsset--; }
        }

        /// <summary>Objects made inside build are awoken together once it ends, as a scene load or Instantiate does.</summary>
        public static void Batch(Action build)
        {
            deferAwake++;
            try { build(); }
            finally
            {
                deferAwake--;
                if (deferAwake == 0) FlushAwake();
            }
        }

        static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                Component[] batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (Component c in batch)
                    if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour || c is AudioSource || c is ParticleSystem) || !c.gameObject.activeInHierarchy) return;
            if (deferAwake > 0) pendingAwake.Add(c);
            else Wake(c);
        }

        /// <summary>A script gets Awake and OnEnable; a sound set to play on awake and a particle system start.</summary>
        static void Wake(Component c)
        {
            if (c is ParticleSystem particles)
            {
                // This stub plays every particle system on wake, while Unity starts one only when
                // its playOnAwake is set.
                particles.Play();
                return;
            }
            if (c is AudioSource source)
            {
                if (source.playOnAwake && source.clip != null) source.Play();
                return;
            }
            MonoBehaviour mb = (MonoBehaviour)c;
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                if (t != go.transform && !t.gameObject.activeSelf) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (nowActive)
                    {
                        if (!mb.awoken) Wake(mb);
                        else if (mb.enabled) Call(mb, "OnEnable");
                    }
                    else
                    {
                        StopCoroutines(mb);
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    }
                }
            }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int count = m.GetParameters().Length;
                    if (count == (withArg ? 1 : 0)) { found = m; break; }
                    if (found == null && count <= 1) found = m;
                }
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a method with the given arguments; exceptions go to the sink.</summary>
        internal static void Invoke(Component target, string name, object[] args)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { exceptionSink(e.InnerException ?? e); }
        }

        internal static object Invoke(Component target, string name, object arg, bool withArg, out bool found)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArg);
            found = m != null;
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : new object[0];
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                exceptionSink(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                exceptionSink(e);
                return null;
            }
        }

        /// <summary>Calls a message on one script; a coroutine message (Start returning IEnumerator) is started.</summary>
        internal static void Call(Component target, string name)
        {
            object result = Invoke(target, name, null, false, out bool found);
            if (found && result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
        }

        internal static void Send(GameObject go, string name, object arg, bool withArg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                object result = Invoke(mb, name, arg, withArg, out bool found);
                if (found && result is IEnumerator e) StartCoroutine(mb, e);
            }
        }

        /// <summary>Sends a message to every script on every active object (as the engine does for its own events).</summary>
        public static void SendToAll(string name, object arg, bool withArg) { SendTo(LiveObjects(), name, arg, withArg); }

        static void SendTo(IEnumerable<GameObject> targets, string name, object arg, bool withArg)
        {
            foreach (GameObject go in new List<GameObject>(targets))
            {
                if (go.destroyed) continue;
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.destroyed || !mb.enabled) continue;
                    object result = Invoke(mb, name, arg, withArg, out bool found);
                    if (found && result is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        static List<MonoBehaviour> ActiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !c.destroyed) list.Add(mb);
            }
            return list;
        }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && !mb.gameObject.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // This stub starts the coroutine even when the owner's object is inactive. Unity
            // refuses in that case and logs an error instead.
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner) co.finished = true;
        }

        /// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
        static void Step(Coroutine co)
        {
            if (co.finished) return;
            if (co.owner.destroyed || co.owner.gameObject.destroyed) { co.finished = true; return; }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                exceptionSink(e);
                co.finished = true;
                return;
            }
            if (!more)
            {
                co.finished = true;
                return;
            }
            object y = co.routine.Current;
            co.waitUntil = -1f;
            co.waitFor = null;
            co.endOfFrame = false;
            co.waitAsync = null;
            if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
            else if (y is Coroutine inner) co.waitFor = inner;
            else if (y is WaitForEndOfFrame) co.endOfFrame = true;
            else if (y is AsyncOperation op) co.waitAsync = op;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished || co.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && co.startedFrame == Time.frameCount) continue;
                if (co.waitUntil >= 0f && Time.time < co.waitUntil) continue;
                if (co.waitFor != null && !co.waitFor.finished) continue;
                if (co.waitAsync != null && !co.waitAsync.isDone) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                Component[] parts = go.components.ToArray();
                foreach (Component c in parts)
                    if (c is MonoBehaviour mb && mb.awoken && active && mb.enabled) Call(mb, "OnDisable");
                foreach (Component c in parts)
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                foreach (Component c in parts) c.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in pendingDestroy.ToArray())
            {
                if (entry.Value > Time.time) continue;
                pendingDestroy.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLevel = index;
        }

        /// <summary>Loads a scene now: drops every object not kept by DontDestroyOnLoad, builds the new one, and sends
        /// OnLevelWasLoaded to the objects that were kept.</summary>
        public static void LoadNow(int index)
        {
            pendingLevel = -1;
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            loadedLevel = index;
            List<GameObject> survivors = new List<GameObject>(objects);
            int firstNew = objects.Count;
            Batch(scenes[index].Value);
            Network.NumberSceneViews(objects.GetRange(firstNew, objects.Count - firstNew), index);
            SendTo(survivors, "OnLevelWasLoaded", index, true);
            if (pendingLoadOperation != null) { pendingLoadOperation.isDone = true; pendingLoadOperation = null; }
        }

        // ---- the frame ----

        /// <summary>One frame of the player loop; deltaTime is the time since the last frame, in seconds.</summary>
        public static void Frame(float realDelta)
        {
            Time.Advance(realDelta);
            Network.Poll();
            foreach (MonoBehaviour mb in ActiveScripts())
            {
                if (mb.started || !Alive(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in ActiveScripts())
                if (mb.started && Alive(mb)) Invoke(mb, "FixedUpdate", null, false, out _);
            Physics.Step();
            foreach (MonoBehaviour mb in ActiveScripts())
                if (mb.started && Alive(mb)) Invoke(mb, "Update", null, false, out _);
            StepCoroutines(false);
            foreach (MonoBehaviour mb in ActiveScripts())
                if (mb.started && Alive(mb)) Invoke(mb, "LateUpdate", null, false, out _);
            GUI.RunFrame(ActiveScripts().FindAll(mb => mb.started));
            StepCoroutines(true);
            Input.EndFrame();
            RunDestroys();
            if (pendingLevel >= 0) LoadNow(pendingLevel);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly int startedFrame;
        internal bool finished;
        internal float waitUntil = -1f;
        internal Coroutine waitFor;
        internal bool endOfFrame;
        internal AsyncOperation waitAsync;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            startedFrame = Time.frameCount;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone is an internal field here, so game code cannot read it. In Unity it is a public
        /// read-only property that scripts can poll.
        /// </summary>
        internal bool isDone;
    }
}
