// Stand-in for UnityEngine.GameObject (Unity engine): name, tag, active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject, in creation order (roots and children).
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal readonly List<IDisposable> disposeOnDestroy = new List<IDisposable>();
        internal bool dontDestroyOnLoad;
        // A prefab held by Resources: outside every scene, its scripts never run.
        internal bool isAsset;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; }

        public Transform transform { get; }

        public GameObject(string name, params Type[] components) : this(name, true, null)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool active, Transform parent)
        {
            this.name = name;
            activeSelf = active;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
            transform.SetParent(parent);
        }

        public bool activeInHierarchy => !destroyed && !isAsset && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            SyncHierarchy();
        }

        // Runs Awake/OnEnable/OnDisable for every behaviour below this object whose state changed.
        internal void SyncHierarchy()
        {
            foreach (var component in components.ToList())
                (component as Behaviour)?.Sync();
            foreach (var child in transform.children.ToList())
                child.gameObject.SyncHierarchy();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.type) == null)
                    AddComponent(require.type);
            }
            var component = AddComponentSilently(type);
            (component as Behaviour)?.Sync();
            return component;
        }

        internal Component AddComponentSilently(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            var own = GetComponent(typeof(T));
            if (own != null)
                return (T)(object)own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // The components of this object and of its active children, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        // Finds an active object by name, or by a path such as "Play/TextLevel" (from a root when it begins with /).
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            if (parts.Length == 1)
                return all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
            // A path starts at any object, or at a root when it begins with '/'.
            foreach (var root in all.Where(go => (go.transform.parent == null || !name.StartsWith("/")) && go.name == parts[0]))
            {
                var tr = root.transform.Find(string.Join("/", parts.Skip(1)));
                if (tr != null && tr.gameObject.activeInHierarchy)
                    return tr.gameObject;
            }
            return null;
        }

        // Calls the named method on every behaviour of this object, as NGUI's button messages do.
        public void SendMessage(string methodName, object value = null)
        {
            var found = false;
            foreach (var component in components.OfType<MonoBehaviour>().ToList())
            {
                if (component.isActiveAndEnabled && component.CallMessage(methodName, value))
                    found = true;
            }
            if (!found)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            foreach (var child in transform.children.ToList())
                child.gameObject.DestroyNow();
            foreach (var component in components.ToList())
                component.DestroyNow();
            destroyed = true;
            transform.SetParent(null);
            all.Remove(this);
            foreach (var disposable in disposeOnDestroy.ToList())
                disposable.Dispose();
            disposeOnDestroy.Clear();
        }
    }
}
