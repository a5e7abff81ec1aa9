// Stand-in for the Unity player loop (not a Unity API): the host registers its scenes and calls
// Frame and Quit. It sends the message methods, runs coroutines and invokes, and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>The root objects of the scene and those kept across scenes.</summary>
        public static GameObject[] Roots => objects.Where(o => o.transform.parent == null).ToArray();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            if (pendingScene != null) LoadNow();
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !Running(mb)) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && Running(mb)) Send(mb, "Update");
            foreach (Routine r in routines.ToArray()) if (Ready(r, false)) Step(r);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!Running(inv.owner) || Time.time < inv.next) continue;
                inv.next += inv.rate;
                if (inv.rate <= 0) invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && Running(mb)) Send(mb, "LateUpdate");
            foreach (Routine r in routines.ToArray()) if (Ready(r, true)) Step(r);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live()) if (Running(mb)) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys everything and forgets the scenes, time and the unsaved PlayerPrefs, as a new start of the program would.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots.OrderBy(o => o.kept)) Destroy(go);
            routines.Clear();
            invokes.Clear();
            scenes.Clear();
            Exceptions.Clear();
            pendingScene = null;
            activeScene = "";
            Time.time = 0;
            Time.frameCount = 0;
            PlayerPrefs.Forget();
        }

        private static MonoBehaviour[] Live() => components.OfType<MonoBehaviour>().ToArray();

        private static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        private static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in Roots) if (!go.kept) Destroy(go);
            activeScene = name;
            // An unregistered name throws from Frame after the old scene's objects are destroyed
            // and activeScene is set; Unity instead logs an error at the LoadScene call and keeps
            // the current scene.
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            build();
        }

        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo method = Method(mb.GetType(), name);
            if (method == null) return;
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body here, while Unity runs such a Start as a coroutine.
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        private static void Log(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (Running(mb)) Send(mb, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to an object and its active children.</summary>
        internal static void Activate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || go.activeInHierarchy != active) return;
                if (active)
                {
                    Wake(c);
                }
                else if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed)
                {
                    routines.RemoveAll(r => r.owner == mb);
                    Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.destroyed) Activate(child.gameObject, active);
        }

        /// <summary>
        /// Destruction, with its OnDisable and OnDestroy messages, completes inside this call,
        /// whereas Unity's Object.Destroy delays it until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                if (obj is Component component) DestroyComponent(component);
                else obj.destroyed = true;
                return;
            }
            DestroyTree(go);
            go.transform.parentTransform?.children.Remove(go.transform);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
                routines.RemoveAll(r => r.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        private static bool Ready(Routine r, bool endOfFrame)
        {
            if (!routines.Contains(r)) return false;
            object wait = r.body.Current;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= r.until;
            if (wait is WWW www) return www.isDone;
            // Anything else, null or a Coroutine alike, resumes on the next frame, so yielding a
            // nested coroutine does not wait for it to finish as it does in Unity.
            return Time.frameCount > r.frame;
        }

        private static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Log(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            if (r.body.Current is WaitForSeconds w) r.until = Time.time + w.seconds;
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Activate(copy, true);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static readonly Type[] engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); !engineTypes.Contains(t); t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones too, and lists
                // or arrays are shared by reference, whereas Unity's Instantiate copies only
                // serialized fields and gives the clone its own collections.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Events.UnityEventBase e) value = e.Copy();
                    f.SetValue(to, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Player.activeScene };
    }
}
