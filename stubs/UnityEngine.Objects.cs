// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour) and its player loop. Unity is not rebuilt: this holds only the members
// the game's scripts call, with the behaviour they rely on (Awake, Start, Update, OnGUI, OnDestroy,
// coroutines, activation). The host drives it through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object counts as null.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !IsGone(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (IsGone(a) && IsGone(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        private static bool IsGone(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_destroyed;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies a GameObject with its components and children (or the object a component sits
        /// on, giving back the copy's component of the same type). The copy is named "(Clone)".
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            if (source == null)
            {
                source = ((Component)(Object)original).gameObject;
            }
            GameObject copy = Clone(source, null);
            copy.name = source.name + "(Clone)";
            if (original is GameObject)
            {
                return (T)(Object)copy;
            }
            return (T)(Object)copy.m_components[source.m_components.IndexOf((Component)(Object)original)];
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
            copy.SetActive(false);
            copy.transform.SetParent(parent, false);
            copy.transform.CopyFrom(source.transform);
            for (int i = 1; i < source.m_components.Count; i++)
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // leaves references to objects inside the copied tree pointing at the original;
                // Unity copies only serialized fields and points such references at the copies.
                Component component = (Component)source.m_components[i].MemberwiseClone();
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.m_awoken = false;
                    behaviour.m_started = false;
                }
                copy.Attach(component);
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, copy.transform);
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene is ever loaded here, so there is nothing to keep across loads.
        }

        /// <summary>
        /// Removes a component from its object, or takes a whole object with its children out of
        /// the scene. Each behaviour that was awoken gets OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destruction takes effect during this call here, OnDestroy included, while Unity only
            // marks the object and destroys it after the current frame's Update loop.
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.m_components.Remove(component);
                EngineLoop.Forget(component);
                return;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.SetActive(false);
                gameObject.transform.SetParent(null, true);
                GameObject.s_objects.Remove(gameObject);
                Forget(gameObject);
            }
        }

        private static void Forget(GameObject gameObject)
        {
            foreach (Component item in gameObject.m_components)
            {
                EngineLoop.Forget(item);
            }
            gameObject.m_destroyed = true;
            foreach (Transform child in gameObject.transform)
            {
                Forget(child.gameObject);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        private bool m_activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        /// <summary>
        /// Asking for typeof(RectTransform) gives the object a RectTransform in place of a
        /// Transform, as UI objects have.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            this.transform = transform;
            s_objects.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake and the stopping of coroutines follow an activation change here; Unity
            // also sends OnEnable and OnDisable, which this stub never calls.
            if (m_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                EngineLoop.Register(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// This object's components, then those of its active children, depth first in sibling
        /// order.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Collect(found);
                }
            }
        }

        /// <summary>
        /// Calls the named method on every MonoBehaviour of this object that has one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // A method that no behaviour has is passed over silently here, while Unity's
            // SendMessage logs an error by default when it finds no receiver.
            foreach (Component component in m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    EngineLoop.Invoke(behaviour, methodName);
                }
            }
        }

        /// <summary>
        /// The first object with this name that is active in the hierarchy, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The name is matched whole here, while Unity reads a name containing '/' as a path
            // through the hierarchy.
            foreach (GameObject gameObject in s_objects)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        /// <summary>
        /// Runs the routine at once up to its first yield; it then resumes from the frame loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogErrorFormat(this, "Coroutine couldn't be started because the game object '{0}' is inactive!", name);
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.s_routines.Add(coroutine);
            EngineLoop.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineLoop.s_routines.ToArray())
            {
                if (coroutine.m_owner == this)
                {
                    EngineLoop.Stop(coroutine);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_stopped;
        internal int m_frame;
        internal double m_due;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_parent;
        private readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// World position: the parent's position plus localPosition.
        /// </summary>
        public Vector3 position
        {
            // Offsets are only added, so the parents' rotation and scale are ignored, unlike
            // Unity, which applies them between local and world positions.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// True for the parent itself and for anything below it.
        /// </summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform current = this; current != null; current = current.m_parent)
            {
                if (current == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            EngineLoop.ActiveChanged(gameObject, wasActive);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent == null)
            {
                return;
            }
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            localEulerAngles = source.localEulerAngles;
            rotation = source.rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// Centred on the pivot: x = -width / 2, y = -height / 2.
        /// </summary>
        public Rect rect
        {
            // sizeDelta is taken as the full size and the pivot as the centre; in Unity, sizeDelta
            // equals the size only when the anchors meet at one point, and the rect follows the
            // pivot that is set.
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            sizeDelta = ((RectTransform)source).sizeDelta;
        }
    }

    /// <summary>
    /// The player loop, driven by the host: each frame runs the pending Starts, the Updates, the
    /// coroutines that are due, then OnGUI. Time comes from this clock alone.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_routines = new List<Coroutine>();
        private static readonly List<Action> s_nextFrame = new List<Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<string> s_labels = new List<string>();

        internal static double s_time;
        internal static float s_deltaTime;
        internal static int s_frameCount;

        /// <summary>
        /// The GUILayout labels drawn in the last frame.
        /// </summary>
        public static IList<string> LastFrameLabels
        {
            get { return s_labels.AsReadOnly(); }
        }

        /// <summary>
        /// Runs frames of the given length until the given game time has passed.
        /// </summary>
        public static void Run(float seconds, float frameLength)
        {
            long frames = (long)Math.Round(seconds / frameLength);
            for (long i = 0; i < frames; i++)
            {
                Frame(frameLength);
            }
        }

        public static void Frame(float deltaTime)
        {
            s_deltaTime = deltaTime;
            s_time += deltaTime;
            s_frameCount++;

            Action[] later = s_nextFrame.ToArray();
            s_nextFrame.Clear();
            foreach (Action action in later)
            {
                action();
            }

            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.m_awoken && !behaviour.m_started && !behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.m_started = true;
                    Invoke(behaviour, "Start");
                }
            }
            SendToStarted("Update");
            foreach (Coroutine coroutine in s_routines.ToArray())
            {
                if (!coroutine.m_stopped && coroutine.m_frame < s_frameCount && coroutine.m_due <= s_time)
                {
                    Step(coroutine);
                }
            }
            s_labels.Clear();
            SendToStarted("OnGUI");
        }

        /// <summary>
        /// Calls the method on each started behaviour that is still live and active.
        /// </summary>
        private static void SendToStarted(string methodName)
        {
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.m_started && !behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Invoke(behaviour, methodName);
                }
            }
        }

        /// <summary>
        /// The application goes to the background (true) or comes back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Invoke(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        internal static void NextFrame(Action action)
        {
            s_nextFrame.Add(action);
        }

        internal static void AddLabel(string text)
        {
            s_labels.Add(text);
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            s_behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
            {
                Awake(behaviour);
            }
        }

        internal static void Forget(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.m_destroyed)
            {
                behaviour.StopAllCoroutines();
                if (behaviour.m_awoken)
                {
                    Invoke(behaviour, "OnDestroy");
                }
                s_behaviours.Remove(behaviour);
            }
            component.m_destroyed = true;
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                Invoke(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Awakes what became active, depth first; stops the coroutines of what became inactive.
        /// </summary>
        internal static void ActiveChanged(GameObject gameObject, bool wasActive)
        {
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive)
            {
                AwakeTree(gameObject);
            }
            else if (wasActive && !isActive)
            {
                foreach (Coroutine coroutine in s_routines.ToArray())
                {
                    if (!coroutine.m_owner.gameObject.activeInHierarchy)
                    {
                        Stop(coroutine);
                    }
                }
            }
        }

        private static void AwakeTree(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    Awake(behaviour);
                }
            }
            foreach (Transform child in gameObject.transform)
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            bool more = false;
            try
            {
                more = coroutine.m_routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            if (!more || coroutine.m_stopped)
            {
                Stop(coroutine);
                return;
            }
            // Any yield other than WaitForSeconds, a nested Coroutine included, resumes on the
            // next frame here, while Unity waits for a yielded Coroutine to finish.
            WaitForSeconds wait = coroutine.m_routine.Current as WaitForSeconds;
            coroutine.m_frame = s_frameCount;
            coroutine.m_due = wait == null ? 0.0 : s_time + wait.m_seconds;
        }

        internal static void Stop(Coroutine coroutine)
        {
            coroutine.m_stopped = true;
            s_routines.Remove(coroutine);
        }

        /// <summary>
        /// Calls the most derived method of that name, private ones too, if the behaviour has one.
        /// An exception is logged, as Unity does, and the loop goes on.
        /// </summary>
        internal static void Invoke(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            Type type = behaviour.GetType();
            (Type, string, int) key = (type, methodName, args.Length);
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type current = type; current != null && method == null; current = current.BaseType)
                {
                    foreach (MethodInfo candidate in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == methodName && candidate.GetParameters().Length == args.Length)
                        {
                            method = candidate;
                            break;
                        }
                    }
                }
                s_methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }
    }
}
