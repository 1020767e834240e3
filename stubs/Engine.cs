// Stand-in for Unity's player loop and scene loading: not Unity. The host registers a builder for
// each scene, loads one and advances the game; the scripts' messages are found by name, private
// ones too.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60, FixedStep = 0.02f;

        /// <summary>When set, Run keeps pace with the wall clock, which the scripts' DateTime timers follow.</summary>
        public static bool RealTime;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long order;
        static int holdAwake, frameCount;
        static bool inFrame;
        static string pendingLoad;
        static double fixedTime;

        sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public float Repeat;
        }

        internal static double Now { get; private set; }

        /// <summary>Application.LoadLevel(name) runs build, with the scene's objects awoken after it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name))
                sceneNames.Add(name);
            builders[name] = build;
        }

        /// <summary>Takes the object out of the scene as a prefab asset: no messages, no Find, kept across loads.</summary>
        public static GameObject MakeAsset(GameObject gameObject)
        {
            gameObject.asset = true;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
                MakeAsset(child.gameObject);
            return gameObject;
        }

        /// <summary>Advances the game by that many seconds, 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            var clock = Stopwatch.StartNew();
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 1; i <= frames; i++)
            {
                Frame();
                double ahead = i * FrameTime - clock.Elapsed.TotalSeconds;
                if (RealTime && ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        static void Frame()
        {
            inFrame = true;
            frameCount++;
            // deltaTime is always FrameTime times timeScale, 1/60 of a second at normal speed.
            // Unity's deltaTime follows the measured frame time instead.
            float deltaTime = FrameTime * Time.timeScale;
            Input.BeginFrame();
            StartPending();
            while (fixedTime + FixedStep <= Now + deltaTime + 1e-9)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                Physics.Step(FixedStep);
            }
            Now += deltaTime;
            Time.deltaTime = deltaTime;
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            // OnGUI is sent once a frame with no GUI events. Unity calls it once for each GUI
            // event.
            Broadcast("OnGUI");
            Input.EndFrame();
            inFrame = false;
            Flush();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Load(name);
            }
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame)
                pendingLoad = name;
            else
                Load(name);
        }

        internal static void LoadLevel(int index) => LoadLevel(sceneNames[index]);

        static void Load(string name)
        {
            foreach (GameObject gameObject in objects.ToArray())
                if (!gameObject.transform.root.gameObject.kept)
                    Kill(gameObject);
            Application.loadedLevelName = name;
            holdAwake++;
            try
            {
                if (builders.TryGetValue(name, out Action build))
                    build();
            }
            finally
            {
                holdAwake--;
            }
            foreach (GameObject gameObject in objects.ToArray())
                Awaken(gameObject);
            Flush();
        }

        internal static void Register(GameObject gameObject) => objects.Add(gameObject);

        internal static long NextOrder() => order++;

        internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

        /// <summary>Awake for every component not yet awoken, once the object is in the scene and active.</summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (holdAwake > 0 || gameObject.asset || !gameObject.activeInHierarchy)
                return;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component.awoken)
                    continue;
                component.awoken = true;
                Send(component, "Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        static bool Running(Component component) =>
            component is MonoBehaviour behaviour && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        static void StartPending()
        {
            while (true)
            {
                var pending = Active().SelectMany(g => g.components)
                    .Where(c => Running(c) && c.awoken && !c.started).OrderBy(c => c.order).ToList();
                if (pending.Count == 0)
                    return;
                foreach (Component component in pending)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject gameObject in objects.ToArray())
                foreach (Component component in gameObject.components.ToArray())
                    if (Running(component) && component.started)
                        Send(component, message);
        }

        /// <summary>A message to every script on the object, as the physics sends them.</summary>
        internal static void SendToScripts(GameObject gameObject, string message, object argument)
        {
            if (!gameObject.destroyed)
                foreach (Component component in gameObject.components.ToArray())
                    if (component is MonoBehaviour)
                        Send(component, message, argument);
        }

        static void Send(Component component, string message, params object[] arguments)
        {
            var key = (component.GetType(), message, arguments.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arguments.Length);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(component, arguments);
            }
            catch (TargetInvocationException e)
            {
                // An exception from any message leaves Frame and Run here, and the rest of the
                // frame is skipped. Unity instead logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { Owner = owner, Method = method, Time = Now + time, Repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.Owner == owner && i.Method == method);

        static void RunInvokes()
        {
            while (true)
            {
                Invocation due = invokes.Where(i => i.Time <= Now + 1e-9).OrderBy(i => i.Time).FirstOrDefault();
                if (due == null)
                    return;
                if (due.Repeat > 0)
                    due.Time += due.Repeat;
                else
                    invokes.Remove(due);
                Send(due.Owner, due.Method);
            }
        }

        internal static Coroutine StartCoroutine(Coroutine coroutine)
        {
            coroutine.frame = frameCount;
            if (coroutine.routine.MoveNext())
                coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(c => c.owner == owner);

        /// <summary>Each yield waits for the next frame.</summary>
        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.frame == frameCount || !coroutines.Contains(coroutine))
                    continue;
                // Whatever the coroutine yields is ignored, so a WaitForSeconds resumes on the
                // next frame here, unlike Unity, which waits the given time.
                if (!coroutine.owner.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            }
        }

        internal static void Destroy(Object target)
        {
            if (!doomed.Contains(target))
                doomed.Add(target);
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object target = doomed[0];
                doomed.RemoveAt(0);
                Kill(target);
            }
        }

        /// <summary>
        /// Neither this method nor a scene load through it sends OnDestroy to the scripts it
        /// removes. Unity calls OnDestroy on each destroyed script.
        /// </summary>
        static void Kill(Object target)
        {
            if (target.destroyed)
                return;
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                    Kill(child.gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (Component component in gameObject.components)
                    Kill(component);
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                if (!component.gameObject.destroyed)
                    component.gameObject.components.Remove(component);
                invokes.RemoveAll(i => i.Owner == component);
                coroutines.RemoveAll(c => c.owner == component);
            }
        }

        /// <summary>
        /// Instantiate: copies the whole hierarchy with its components' fields (public and
        /// [SerializeField] ones of the scripts), pointing references inside the original at
        /// their copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            holdAwake++;
            try
            {
                copy = CopyTree(original, original.name + "(Clone)", map);
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                copy.transform.SetParent(parent, false);
                if (worldSpace)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
                else
                {
                    copy.transform.localPosition = position;
                    copy.transform.localRotation = rotation;
                }
            }
            finally
            {
                holdAwake--;
            }
            Awaken(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject from, string name, Dictionary<Object, Object> map)
        {
            var to = new GameObject(name) { tag = from.tag, layer = from.layer, isActive = from.isActive };
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            foreach (Component component in from.components.Skip(1))
                map[component] = to.Attach(component.GetType());
            foreach (Transform child in from.transform.children)
                CopyTree(child.gameObject, child.name, map).transform.SetParent(to.transform, false);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (type.Assembly == typeof(Engine).Assembly || field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, Remap(field.GetValue(from), map));
            to.Cloned();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference)
                return map.TryGetValue(reference, out Object copy) ? copy : reference;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is System.Collections.IList list && value.GetType().IsGenericType)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values, such as instances of serializable classes, are shared with
            // the original. Unity's Instantiate gives the copy its own instances of serialized
            // class fields.
            return value;
        }
    }
}
