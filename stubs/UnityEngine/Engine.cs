// Stand-in for the Unity engine: the player loop. It sends the scripts' messages as Unity does
// (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy), runs coroutines, invokes
// and destroys, clones objects, and builds the scenes that the host registers by build index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static bool building, inCoroutines;
        static int cloning;
        static float fixedTime;

        internal static int frameCount { get; private set; }
        internal static int activeScene { get; private set; }

        /// <summary>Registers the code that builds the scene of a build index.</summary>
        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Keeps a GameObject built for a scene out of it, as a prefab: it gets no messages and Find skips it; its clones are live.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Destroys every object, kept ones too, and forgets the scenes, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); scenes.Clear();
            Time.time = 0; Time.timeScale = 1; fixedTime = 0; frameCount = 0;
            Physics.Reset();
            Input.Release();
        }

        internal static void LoadScene(int buildIndex)
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.prefab && !go.destroyed) DestroyNow(go);
            activeScene = buildIndex;
            int first = objects.Count;
            building = true;
            // The scene's objects are built here and get Awake and OnEnable before this returns,
            // whereas Unity's SceneManager.LoadScene finishes loading only in the next frame.
            try { scenes[buildIndex](); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToArray()) if (go.transform.parent == null) Refresh(go);
        }

        /// <summary>Runs one frame: fixed steps and physics per 0.02 s of scaled time, then Start, Update, coroutines, invokes and destroys.</summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 0.02 s of unscaled time, unlike Unity, where a frame lasts
            // as long as it takes. At timeScale 0.5, time moves 0.01 per frame, so FixedUpdate
            // runs on every second frame.
            float delta = Step * Time.timeScale;
            Time.time += delta;
            fixedTime += delta;
            Time.deltaTime = Step;
            RunStarts();
            while (fixedTime >= Step - 1e-5f)
            {
                fixedTime -= Step;
                foreach (var b in Active().Where(b => b.started)) Send(b, "FixedUpdate");
                Physics.Simulate(Step);
            }
            Time.deltaTime = delta;
            RunStarts();
            foreach (var b in Active().Where(b => b.started)) Send(b, "Update");
            inCoroutines = true;
            foreach (var c in coroutines.ToArray())
                if (c.readyFrame <= frameCount && c.readyTime <= Time.time) Resume(c);
            inCoroutines = false;
            foreach (var i in invokes.ToArray().Where(i => i.time <= Time.time))
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
            foreach (var d in destroys.ToArray().Where(d => d.time <= Time.time))
            {
                destroys.Remove(d);
                if (d.target is GameObject go) DestroyNow(go);
                else if (d.target is Component c && !c.destroyed) DestroyComponent(c);
            }
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Step); i < n; i++) Frame();
        }

        /// <summary>The behaviours that are on, of active live objects; lazily, so one destroyed or turned off on the way is skipped.</summary>
        static IEnumerable<Behaviour> Active()
        {
            foreach (var go in objects.ToArray())
                if (go.live && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is Behaviour b && b.on && !b.dying && !go.dying) yield return b;
        }

        static void RunStarts()
        {
            foreach (var b in Active().Where(b => !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine);
            }
        }

        /// <summary>Brings the scripts of an object and its children in line with its state: Awake once active, OnEnable and OnDisable as they turn on and off.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || cloning > 0 || !go.live) return;
            bool active = go.activeInHierarchy && !go.dying;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed || !(c is Behaviour b)) continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = active && b.enabled && !b.dying;
                if (on == b.on) continue;
                b.on = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t <= 0f)
            {
                if (obj is GameObject go) go.dying = true;
                else if (obj is Component c) c.dying = true;
            }
            destroys.Add((obj, Time.time + t));
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = go.Tree();
            foreach (var o in all) o.dying = true;
            foreach (var o in all)
                foreach (var b in o.components.OfType<Behaviour>().Where(b => b.on).ToArray())
                {
                    b.on = false;
                    Send(b, "OnDisable");
                }
            foreach (var o in all)
                foreach (var b in o.components.OfType<Behaviour>().Where(b => b.awoken).ToArray()) Send(b, "OnDestroy");
            foreach (var o in all)
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
                objects.Remove(o);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        static List<GameObject> Tree(this GameObject go)
        {
            var all = new List<GameObject> { go };
            foreach (var child in go.transform.children) all.AddRange(child.gameObject.Tree());
            return all;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.on) { b.on = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            bool alive = !c.owner.destroyed && !c.owner.dying && c.owner.gameObject.activeInHierarchy;
            bool more = false;
            try { more = alive && c.routine.MoveNext(); }
            catch (Exception e) { Report(e); }
            if (!more) { coroutines.Remove(c); return; }
            var wait = c.routine.Current;
            // A WaitForEndOfFrame yielded while coroutines are being resumed waits until the next
            // frame's coroutine pass, whereas Unity would still resume it at the end of the
            // current frame.
            c.readyFrame = frameCount + (wait is WaitForEndOfFrame && !inCoroutines ? 0 : 1);
            c.readyTime = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        /// <summary>Calls the named method of a component, found by name on the most derived class that has it, private ones too.</summary>
        internal static object Send(Component target, string name, object value = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var found))
            {
                found = null;
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    var declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                    if (declared.Length > 0) found = declared;
                }
                methods[(type, name)] = found;
            }
            if (found == null) return null;
            var method = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Report(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        /// <summary>Clones a GameObject, or the GameObject of a component, with its children; serialized fields are copied and references inside the original point at the clone's own parts.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            cloning++;
            var copy = Copy(source, map);
            if (parent != null)
            {
                copy.transform.parent = parent;
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localRotation = source.transform.localRotation;
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            cloning--;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name)
            {
                tag = source.tag, layer = source.layer, activeFlag = source.activeFlag
            };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = Copy(child.gameObject, map);
                childCopy.transform.parent = go.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Material m) return m.Copy();
            if (value is Array a && a.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            // Other values are shared, not copied: a plain serializable class or a List held in a
            // field ends up as the same object in the original and the clone, unlike Unity's
            // Instantiate, which gives the clone its own copy.
            return value;
        }
    }
}
