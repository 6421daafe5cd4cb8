// Stand-in for the Unity player loop: the objects of the running game, their messages, frames,
// coroutines, Invokes, Destroy and scene loading. Written from how the game's scripts rely on
// them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal const float FrameTime = 0.02f;
        const double Epsilon = 1e-6;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(GameObject go, double at)> destroys = new List<(GameObject, double)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static int frame;
        internal static double time;
        static double fixedTime;
        internal static bool inFixed, building, quitting, quit;
        internal static string scene = "", pendingScene;

        sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double at;
            internal float rate;
        }

        internal static List<GameObject> Live() => objects;

        internal static void Register(GameObject go) => objects.Add(go);

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));

        static IEnumerable<MonoBehaviour> Scripts(GameObject go) => go.components.OfType<MonoBehaviour>().ToArray();

        internal static List<GameObject> ActiveTree(GameObject root) => Tree(root).Where(o => o.activeInHierarchy).ToList();

        internal static void ActiveChanged(GameObject root, List<GameObject> before)
        {
            if (building) return;
            List<GameObject> after = ActiveTree(root);
            foreach (GameObject o in before.Except(after)) Disable(o);
            foreach (GameObject o in after.Except(before)) Enable(o);
        }

        /// <summary>Awake the first time an object is active, then OnEnable.</summary>
        static void Enable(GameObject go)
        {
            foreach (MonoBehaviour s in Scripts(go))
            {
                if (!go.activeInHierarchy) return;
                if (!s.awoken)
                {
                    s.awoken = true;
                    Call(s, "Awake");
                }
                if (s.enabled && go.activeInHierarchy) Call(s, "OnEnable");
            }
        }

        static void Disable(GameObject go)
        {
            foreach (MonoBehaviour s in Scripts(go))
            {
                s.coroutines.Clear();
                if (s.awoken && s.enabled) Call(s, "OnDisable");
            }
        }

        static void Wake(GameObject root)
        {
            foreach (GameObject o in Tree(root).ToArray())
                if (o.activeInHierarchy) Enable(o);
        }

        internal static void Keep(Object target)
        {
            // Only a GameObject is accepted: a component throws on this cast, unlike Unity, whose
            // DontDestroyOnLoad given a component keeps that component's object.
            Transform t = ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        /// <summary>
        /// Copies the object, its children and their scripts' serialized fields; references into the
        /// copied tree point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.localPos = position;
            copy.transform.localRot = rotation;
            if (!building && copy.activeInHierarchy) Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.SetParent(parent);
            copy.transform.localPos = original.transform.localPos;
            copy.transform.localRot = original.transform.localRot;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children.ToArray())
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            // Arrays get a copy with remapped elements, but a List or other serializable class
            // instance is shared by reference between original and copy, unlike Unity's
            // Instantiate, which gives the copy its own.
            if (!(value is Array array)) return value;
            var result = (Array)array.Clone();
            for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
            return result;
        }

        internal static void Destroy(Object obj, float t)
        {
            // Only GameObjects are queued; a component or other object passed here is ignored,
            // unlike Unity, where Destroy removes a component from its object.
            if (obj is GameObject go && !(obj == null)) destroys.Add((go, time + t));
        }

        static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            GameObject[] tree = Tree(root).ToArray();
            foreach (GameObject o in tree)
                if (o.activeInHierarchy) Disable(o);
            foreach (GameObject o in tree)
            {
                foreach (Component c in o.components) c.destroyed = true;
                foreach (MonoBehaviour s in Scripts(o)) CancelInvoke(s);
                o.destroyed = true;
                objects.Remove(o);
            }
            root.transform.parent?.children.Remove(root.transform);
        }

        static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>Calls a message by name; an exception is reported and the game goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour s, string name, params object[] args)
        {
            MethodInfo m = Method(s.GetType(), name, args.Length);
            // A missing method gives null without a message, also for a name passed to Invoke,
            // where Unity logs an error.
            if (m == null) return null;
            try
            {
                return m.Invoke(s, args);
            }
            catch (TargetInvocationException e)
            {
                Report(s, name, e.InnerException);
                return null;
            }
        }

        static void Report(MonoBehaviour s, string name, Exception e) =>
            Console.Error.WriteLine($"{s.GetType().Name}.{name} on \"{s.gameObject.name}\": {e}");

        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour s in Scripts(go))
                    if (s.started && s.enabled && go.activeInHierarchy) Call(s, message);
        }

        /// <summary>Sends a physics message to the scripts of an active object.</summary>
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour s in Scripts(go))
                if (s.awoken && s.enabled && go.activeInHierarchy) Call(s, message, arg);
        }

        static void RunStarts()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour s in Scripts(go))
                    if (s.awoken && !s.started && s.enabled && go.activeInHierarchy)
                    {
                        s.started = true;
                        Call(s, "Start");
                    }
        }

        internal static void Resume(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(co.owner, co.methodName, e);
                more = false;
            }
            if (!more)
            {
                co.owner.coroutines.Remove(co);
                return;
            }
            co.resumeFrame = frame + 1;
            // Any yielded value but WaitForSeconds resumes on the next frame; in Unity, yielding a
            // Coroutine, an IEnumerator or WaitForFixedUpdate waits for that instead.
            co.resumeTime = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay, float rate) =>
            invokes.Add(new Invocation { owner = owner, methodName = methodName, at = time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);

        /// <summary>
        /// One frame: FixedUpdate and physics, Update, coroutines and Invokes, LateUpdate, Destroys,
        /// then a requested quit or a scene load.
        /// </summary>
        internal static void Frame()
        {
            frame++;
            Input.BeginFrame();
            // Game time moves a fixed 0.02 s times timeScale per frame, so at scale 1 the loop
            // below runs FixedUpdate once each frame; Unity's frame time follows real time
            // instead.
            double dt = FrameTime * Time.timeScale;
            time += dt;
            fixedTime += dt;
            RunStarts();
            while (fixedTime >= FrameTime - Epsilon)
            {
                fixedTime -= FrameTime;
                inFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Step(FrameTime);
                inFixed = false;
            }
            RunStarts();
            Broadcast("Update");
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour s in Scripts(go))
                    foreach (Coroutine co in s.coroutines.ToArray())
                        if (s.coroutines.Contains(co) && frame >= co.resumeFrame && time + Epsilon >= co.resumeTime) Resume(co);
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || time + Epsilon < i.at) continue;
                if (i.rate < 0) invokes.Remove(i);
                else i.at += i.rate;
                Call(i.owner, i.methodName);
            }
            RunStarts();
            Broadcast("LateUpdate");
            foreach ((GameObject go, double at) d in destroys.ToArray())
            {
                if (time + Epsilon < d.at) continue;
                destroys.Remove(d);
                DestroyNow(d.go);
            }
            if (quitting) Quit();
            else if (pendingScene != null) LoadNow(pendingScene);
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, wakes its objects,
        /// then raises sceneLoaded.
        /// </summary>
        internal static void LoadNow(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.asset) DestroyNow(go);
            scene = name;
            int first = objects.Count;
            building = true;
            if (builders.TryGetValue(name, out Action build)) build();
            building = false;
            foreach (GameObject go in objects.Skip(first).ToArray())
                if (go.transform.parent == null) Wake(go);
            SceneManager.Raise(new Scene(name));
        }

        /// <summary>OnApplicationQuit goes to every script of an active object, enabled or not.</summary>
        static void Quit()
        {
            quit = true;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour s in Scripts(go)) Call(s, "OnApplicationQuit");
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            builders.Clear();
            frame = 0;
            time = fixedTime = 0;
            inFixed = building = quitting = quit = false;
            scene = "";
            pendingScene = null;
            Time.timeScale = 1f;
        }
    }
}
