// Stand-in for the Unity engine: objects, the hierarchy, the MonoBehaviour life cycle, coroutines,
// deferred Destroy, Instantiate and scene loading. The start (player/) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object equals null, as Unity's overloaded == makes it.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent);
        /// <summary>
        /// worldPositionStays is ignored, so both overloads copy localScale unchanged.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Engine.Instantiate(original, parent);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable, and this stub never calls OnDisable or OnDestroy
        /// anywhere, while Unity calls both. Reactivating runs OnEnable again through Awaken.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
                Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object itself first, then its descendants depth first, active or not.
        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too, whereas Unity's GetComponentInChildren without
            // includeInactive skips inactive GameObjects.
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                Engine.Awaken(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform is null)
                    Engine.roots.Remove(gameObject);
                else
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is null)
                    Engine.roots.Add(gameObject);
                else
                    value.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing enabled calls neither OnEnable nor OnDisable, unlike Unity, and Awaken still
        /// calls OnEnable on a disabled behaviour. Here enabled only controls whether Start and
        /// Update run in RunFrame.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly TimeSpan delay;
        internal Stopwatch clock;
        /// <summary>
        /// The wait is measured in wall-clock time from the yield and is only checked when a frame
        /// runs, so Time.timeScale has no effect on it, unlike Unity's scaled-time WaitForSeconds.
        /// </summary>
        public WaitForSeconds(float seconds) => delay = TimeSpan.FromSeconds(seconds);
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// The engine's side: what the start calls to build scenes and run frames. Exceptions thrown by
    /// the project's code go to Debug.LogException and to ExceptionHandler, and the frame goes on.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<Type, MethodInfo[]> lifeCycle = new Dictionary<Type, MethodInfo[]>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static int? sceneToLoad;
        static bool loading;

        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static Action<Exception> ExceptionHandler;
        public static bool QuitRequested { get; internal set; }

        public static bool Pending => sceneToLoad != null || destroyQueue.Count > 0 || NotStarted().Count > 0;

        public static bool WaitingForWeb => coroutines.Any(c => c.waitingOn is AsyncOperation);

        /// <summary>Destroys everything at once and forgets the previous run (a new start).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            destroyQueue.Clear();
            coroutines.Clear();
            keysDown.Clear();
            sceneToLoad = null;
            QuitRequested = false;
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Debug.LogException(e);
            ExceptionHandler?.Invoke(e);
        }

        /// <summary>Builds the scene of that build index; Awake runs once all of it is wired.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            loading = true;
            try
            {
                Scenes[index]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in roots.ToArray())
                if (root.activeInHierarchy)
                    Awaken(root);
        }

        internal static void RequestScene(int index) => sceneToLoad = index;

        public static void RunFrame(KeyCode? key = null)
        {
            keysDown.Clear();
            if (key != null)
                keysDown.Add(key.Value);
            for (var toStart = NotStarted(); toStart.Count > 0; toStart = NotStarted())
                foreach (MonoBehaviour b in toStart)
                {
                    b.started = true;
                    Call(b, 2);
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                    Call(b, 3);
            foreach (Coroutine c in coroutines.ToArray())
                if (Ready(c))
                    Step(c);
            keysDown.Clear();
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                LoadScene(index);
            }
        }

        static List<MonoBehaviour> NotStarted() =>
            behaviours.Where(b => !b.started && b.enabled && b.gameObject.activeInHierarchy).ToList();

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds w:
                    return w.clock.Elapsed >= w.delay;
                case AsyncOperation op:
                    return op.isDone;
                // A yielded Coroutine, like null or any other value, resumes on the next frame, so
                // yielding a nested coroutine does not wait for it to finish as Unity does.
                default:
                    return true;
            }
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            // Only destruction of the owner stops a coroutine here; Unity also stops a behaviour's
            // coroutines when its GameObject is deactivated, and this stub does not.
            if (c.owner == null)
                return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                return;
            }
            if (!more)
                return;
            c.waitingOn = c.routine.Current;
            if (c.waitingOn is WaitForSeconds w)
                w.clock = Stopwatch.StartNew();
            coroutines.Add(c);
        }

        // Awake and OnEnable for the object's components and its active descendants.
        internal static void Awaken(GameObject go)
        {
            if (loading)
                return;
            foreach (Component component in go.components.ToArray())
                Awaken(component);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Awaken(child.gameObject);
        }

        internal static void Awaken(Component component)
        {
            if (loading || component is not MonoBehaviour b || component.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Call(b, 0);
            }
            Call(b, 1);
        }

        // 0 Awake, 1 OnEnable, 2 Start, 3 Update: found by reflection, private ones too.
        static void Call(MonoBehaviour b, int which)
        {
            Type type = b.GetType();
            if (!lifeCycle.TryGetValue(type, out MethodInfo[] methods))
            {
                methods = new[] { "Awake", "OnEnable", "Start", "Update" }
                    .Select(n => type.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null))
                    .ToArray();
                lifeCycle[type] = methods;
            }
            if (methods[which] is null)
                return;
            try
            {
                if (methods[which].Invoke(b, null) is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj, bool detach = true)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                if (go.transform.parent is null)
                    roots.Remove(go);
                else
                    go.transform.parent.children.Remove(go.transform);
                foreach (Component component in go.components)
                    DestroyNow(component, false);
            }
            else if (obj is Component component)
            {
                if (detach)
                    component.gameObject.components.Remove(component);
                if (component is MonoBehaviour b)
                {
                    behaviours.Remove(b);
                    coroutines.RemoveAll(c => ReferenceEquals(c.owner, b));
                }
            }
            obj.destroyed = true;
        }

        // Deep copy of the hierarchy and of each component's field values; references into the
        // copied hierarchy point at the copies, and listeners added at run time are not copied.
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, parent, map);
            foreach (var pair in map)
                if (pair.Value is Component clone)
                    RemapFields(clone, map);
            if (copy.activeInHierarchy)
                Awaken(copy);
            return (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Each copy keeps its source's name exactly, while Unity's Instantiate appends
            // "(Clone)" to the name of the top copied object.
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActiveQuietly(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                // MemberwiseClone leaves lists, arrays and other reference fields shared between
                // the source and the clone, unless the field points to an Object in the copied
                // hierarchy. Unity's serialized copy gives the clone its own lists and arrays.
                var clone = (Component)CloneMethod.Invoke(component, null);
                clone.gameObject = copy;
                if (clone is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static readonly Dictionary<Type, FieldInfo[]> fieldsOf = new Dictionary<Type, FieldInfo[]>();

        static void RemapFields(Component clone, Dictionary<Object, Object> map)
        {
            Type type = clone.GetType();
            if (!fieldsOf.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fieldsOf[type] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(clone);
                if (value is Events.UnityEventBase)
                    f.SetValue(clone, Activator.CreateInstance(f.FieldType));
                else if (value is Object o && map.TryGetValue(o, out Object mapped))
                    f.SetValue(clone, mapped);
            }
        }

        internal static void SetActiveQuietly(this GameObject go, bool value)
        {
            bool wasLoading = loading;
            loading = true;
            go.SetActive(value);
            loading = wasLoading;
        }
    }
}
