// Stand-in for UnityEngine.Object (Unity engine): a destroyed object equals null; Instantiate clones a
// GameObject hierarchy with its components; Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Gives the bare name, whereas Unity's ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Clone(original, null);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        public static void Destroy(Object obj)
        {
            if (obj != null)
                EngineLoop.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub marks the root of whatever object it is given, whereas Unity keeps only a
            // root object or a component on one and otherwise logs a warning and does nothing.
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in GameObject.all.ToList())
            {
                if (!go.activeInHierarchy)
                    continue;
                var c = go.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(source, parent, map);
            copy.name = source.name + "(Clone)";

            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }

            copy.SyncHierarchy();
            return map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Taken first: the copy may be made under the source itself.
            var children = source.transform.children.ToList();
            var copy = new GameObject(source.name, source.activeSelf, parent);
            copy.tag = source.tag;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;

            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = copy.AddComponentSilently(component.GetType());
                if (component is Behaviour b)
                    ((Behaviour)clone).enabledSelf = b.enabledSelf;
                map[component] = clone;
            }

            foreach (var child in children)
                CopyObject(child.gameObject, copy.transform, map);

            return copy;
        }

        // Copies what Unity serializes (public and [SerializeField] fields), pointing references inside the
        // copied hierarchy at their copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This stub still copies public fields marked [NonSerialized] and fields of
                    // types Unity does not serialize, such as dictionaries, whereas Unity leaves
                    // these out of the copy.
                    if (field.IsInitOnly || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null))
                        continue;
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(Remap(item, map));
                    return newList;
                default:
                    // Other values, including instances of plain serializable classes, are shared
                    // with the original here, whereas Unity gives the copy its own instance.
                    return value;
            }
        }
    }
}
