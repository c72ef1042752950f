// Stand-in for the Unity engine: time, logging, the application and the frame loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Goes to the log (standard error), not to the screen.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// A per-user folder; the variable UNITY_PERSISTENT_DATA_PATH points it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Belter");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Raised by Quit; the host ends the program on it.
        /// </summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>
    /// The engine's frame loop over the loaded scene: Start, Update, due invokes, coroutines,
    /// LateUpdate, then the frame's Destroys. The host steps it and loads the scenes.
    /// </summary>
    public static class EngineLoop
    {
        class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Rate;
            public bool Done;
        }

        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public int Frame;
            public bool Done;
        }

        static readonly List<GameObject> _Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> _ToStart = new List<MonoBehaviour>();
        static readonly List<Invocation> _Invokes = new List<Invocation>();
        static readonly List<Routine> _Routines = new List<Routine>();
        static readonly List<GameObject> _ToDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string), Action<MonoBehaviour>> _Methods = new Dictionary<(Type, string), Action<MonoBehaviour>>();
        internal static readonly List<BoxCollider> Colliders = new List<BoxCollider>();
        static double _Time;
        static int _Frame;

        /// <summary>
        /// The number of the frame that the loop stepped last.
        /// </summary>
        internal static int Frame => _Frame;

        /// <summary>
        /// The scene's objects, prefabs left out.
        /// </summary>
        public static IEnumerable<GameObject> Live => _Objects.Where(o => !o.Destroyed);

        internal static void Register(GameObject gameObject) => _Objects.Add(gameObject);

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                _Behaviours.Add(behaviour);
                _ToStart.Add(behaviour);
            }
            if (component is BoxCollider box) Colliders.Add(box);
        }

        /// <summary>
        /// Takes the object and its children out of the scene: an asset that Instantiate copies.
        /// </summary>
        public static void MakePrefab(GameObject root)
        {
            root.IsAsset = true;
            _Objects.Remove(root);
            foreach (var component in root.Components)
            {
                _Behaviours.Remove(component as MonoBehaviour);
                _ToStart.Remove(component as MonoBehaviour);
                Colliders.Remove(component as BoxCollider);
            }
            foreach (var child in root.transform.Children) MakePrefab(child.gameObject);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
            _Invokes.Add(new Invocation { Target = target, Method = method, Due = _Time + time, Rate = rate });

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (var invocation in _Invokes.Where(i => i.Target == target && i.Method == method)) invocation.Done = true;
        }

        internal static void AddCoroutine(MonoBehaviour owner, IEnumerator steps) =>
            _Routines.Add(new Routine { Owner = owner, Steps = steps, Frame = _Frame + 1 });

        internal static void QueueDestroy(GameObject gameObject) => _ToDestroy.Add(gameObject);

        public static void Step(float deltaTime)
        {
            _Frame++;
            _Time += deltaTime;
            Time.time = (float)_Time;
            Time.deltaTime = deltaTime;

            var toStart = _ToStart.ToArray();
            _ToStart.Clear();
            foreach (var behaviour in toStart.Where(b => b.Alive))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in _Behaviours.ToArray())
            {
                if (behaviour.Started && behaviour.Alive) Call(behaviour, "Update");
            }
            // A repeating call runs at most once a frame, however far behind it is.
            foreach (var invocation in _Invokes.ToArray())
            {
                if (invocation.Done || invocation.Due > _Time || !invocation.Target.Alive) continue;
                if (invocation.Rate > 0f) invocation.Due += invocation.Rate;
                else invocation.Done = true;
                Call(invocation.Target, invocation.Method);
            }
            _Invokes.RemoveAll(i => i.Done || !i.Target.Alive);
            foreach (var routine in _Routines.ToArray())
            {
                if (routine.Frame > _Frame) continue;
                routine.Frame = _Frame + 1;
                routine.Done = !routine.Owner.Alive || !Run(() => routine.Steps.MoveNext());
            }
            _Routines.RemoveAll(r => r.Done);
            foreach (var behaviour in _Behaviours.ToArray())
            {
                if (behaviour.Started && behaviour.Alive) Call(behaviour, "LateUpdate");
            }
            DestroyQueued();
        }

        static void DestroyQueued()
        {
            if (_ToDestroy.Count == 0) return;
            foreach (var gameObject in _ToDestroy.ToArray())
            {
                gameObject.transform.SetParent(null, true);
                MarkDestroyed(gameObject);
            }
            _ToDestroy.Clear();
            _Objects.RemoveAll(o => o.Destroyed);
            _Behaviours.RemoveAll(b => !b.Alive);
            Colliders.RemoveAll(c => !c.Alive);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.Destroyed = true;
            foreach (var child in gameObject.transform.Children) MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// Destroys every object of the scene at once, with its invokes and coroutines.
        /// </summary>
        public static void UnloadScene()
        {
            foreach (var gameObject in _Objects) gameObject.Destroyed = true;
            _Objects.Clear();
            _Behaviours.Clear();
            _ToStart.Clear();
            _Invokes.Clear();
            _Routines.Clear();
            _ToDestroy.Clear();
            Colliders.Clear();
        }

        /// <summary>
        /// A mouse click at a screen point: OnMouseDown on the object whose collider is under it.
        /// Returns that object, or null.
        /// </summary>
        public static GameObject Click(Vector2 screenPoint)
        {
            var camera = Camera.main;
            if (camera == null) return null;
            var box = Physics.Raycast(camera.transform.position, camera.ScreenDirection(screenPoint));
            if (box == null) return null;
            foreach (var behaviour in box.gameObject.Components.OfType<MonoBehaviour>().ToArray()) Call(behaviour, "OnMouseDown");
            return box.gameObject;
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            var action = Method(behaviour.GetType(), method);
            if (action != null) Run(() => action(behaviour));
        }

        /// <summary>
        /// Logs what the call throws and goes on, as the engine does.
        /// </summary>
        static bool Run(Func<bool> call)
        {
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return false;
            }
        }

        static void Run(Action call) => Run(() => { call(); return true; });

        /// <summary>
        /// Finds a method without parameters by name, private ones and base classes included.
        /// </summary>
        static Action<MonoBehaviour> Method(Type type, string name)
        {
            if (_Methods.TryGetValue((type, name), out var action)) return action;
            MethodInfo method = null;
            for (var t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            }
            if (method != null)
            {
                var parameter = Expression.Parameter(typeof(MonoBehaviour));
                action = Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(parameter, type), method), parameter).Compile();
            }
            return _Methods[(type, name)] = action;
        }
    }
}
