// Stand-in for the Unity engine's object model and player loop: scene objects and their
// components, Instantiate and Destroy, the life-cycle messages (Awake, OnEnable, Start), coroutines
// and scene loading. The host (example/) registers its scene and runs the frames through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// A deep copy of the hierarchy: references that pointed inside the original point to the
        /// copy's own parts, and every button gets its own event. Local values stay under parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            // The copies keep the original's names, unlike Unity, which appends (Clone) to the
            // copied root's name.
            GameObject copy = original.CloneTree(copies);
            foreach (Object part in copies.Values)
            {
                for (Type type = part.GetType(); part is Component && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(part);
                        if (value is Object reference && copies.TryGetValue(reference, out Object inside))
                            field.SetValue(part, inside);
                        else if (value is Events.UnityEvent unityEvent)
                            field.SetValue(part, unityEvent.Copy());
                    }
                }
            }
            if (parent != null)
                copy.transform.SetParent(parent, false);
            copy.Awaken();
            return copy;
        }

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => EngineHost.destroys.Add(obj);

        /// <summary>
        /// Sends no OnDisable or OnDestroy to the removed components, unlike Unity, which sends
        /// them.
        /// </summary>
        public static void DestroyImmediate(GameObject obj)
        {
            if (obj.destroyed)
                return;
            for (int i = obj.transform.childCount - 1; i >= 0; i--)
                DestroyImmediate(obj.transform.GetChild(i).gameObject);
            obj.destroyed = true;
            GameObject.scene.Remove(obj);
            obj.transform.parent?.children.Remove(obj.transform);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Takes at most one component per object, the first that GetComponent finds, unlike Unity,
        /// which returns every matching component.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(obj => obj.activeInHierarchy).Select(obj => obj.GetComponent<T>()).Where(found => found != null).ToArray();

        internal object ShallowCopy() => MemberwiseClone();
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded scene, in the order they were made.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();

        List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A Transform subclass among the types (RectTransform) becomes the transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            scene.Add(this);
            Type transformType = Array.Find(types, type => typeof(Transform).IsAssignableFrom(type)) ?? typeof(Transform);
            transform = (Transform)AddComponent(transformType);
            foreach (Type type in types)
                if (type != transformType)
                    AddComponent(type);
        }

        /// <summary>
        /// Compares the whole name only, unlike Unity, which also takes a path such as Canvas/Menu.
        /// </summary>
        public static GameObject Find(string name) => scene.Find(obj => obj.name == name && obj.activeInHierarchy);

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (transform != null && activeInHierarchy)
                Wake(component);
            return component;
        }

        public void SetActive(bool value)
        {
            // Turning an object off sends nothing here, unlike Unity, which sends OnDisable to its
            // active components.
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive)
                Awaken();
        }

        /// <summary>Sends Awake (once) and OnEnable to this object and its children when active.</summary>
        internal void Awaken()
        {
            if (!activeInHierarchy)
                return;
            foreach (Component component in components.ToArray())
                Wake(component);
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Awaken();
        }

        static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                EngineHost.Send(component, "Awake");
                EngineHost.starts.Add(component);
            }
            if (!(component is Behaviour behaviour) || behaviour.enabled)
                EngineHost.Send(component, "OnEnable");
        }

        internal GameObject CloneTree(Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)ShallowCopy();
            copy.components = new List<Component>();
            copies[this] = copy;
            scene.Add(copy);
            foreach (Component component in components)
            {
                var part = (Component)component.ShallowCopy();
                part.gameObject = copy;
                part.awoken = false;
                copy.components.Add(part);
                copies[component] = part;
            }
            copy.transform = (Transform)copies[transform];
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(copies).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then once a frame until it ends.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                EngineHost.routines.Add((this, routine));
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The host's side of the engine: scenes to load and the frames to run.</summary>
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        internal static readonly List<Component> starts = new List<Component>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene asked for, sends Start, advances the coroutines, then destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                if (scenes.TryGetValue(name, out Action build))
                {
                    foreach (GameObject obj in GameObject.scene.ToArray())
                        Object.DestroyImmediate(obj);
                    starts.Clear();
                    routines.Clear();
                    destroys.Clear();
                    build();
                }
                else
                    Debug.Log("Scene '" + name + "' couldn't be loaded");
            }
            foreach (Component component in starts.ToArray())
            {
                if (component.gameObject.activeInHierarchy && (!(component is Behaviour behaviour) || behaviour.enabled))
                {
                    starts.Remove(component);
                    Send(component, "Start");
                }
            }
            foreach (var running in routines.ToArray())
            {
                object wait = running.routine.Current;
                if (!running.owner.gameObject.activeInHierarchy)
                    routines.Remove(running);
                else if (!(wait is WaitUntil until && !until.predicate()) && !(wait is WWW www && !www.isDone) && !running.routine.MoveNext())
                    routines.Remove(running);
            }
            foreach (GameObject obj in destroys.ToArray())
                Object.DestroyImmediate(obj);
            destroys.Clear();
        }

        /// <summary>Calls the named message if the component's class has it; an IEnumerator result
        /// runs as a coroutine.</summary>
        internal static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
                return;
            try
            {
                if (method.Invoke(component, null) is IEnumerator routine)
                    ((MonoBehaviour)component).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows a message's exception to the code that caused it, so one failing Awake
                // stops the rest of that call, a scene build for one, unlike Unity, which logs the
                // exception and goes on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class WaitForEndOfFrame { }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
