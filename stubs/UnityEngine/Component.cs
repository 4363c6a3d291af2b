// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): Unity's lifecycle
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), found by name as Unity does, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject?.transform;

        public override string name
        {
            get => gameObject?.name;
            set { if (gameObject != null) gameObject.name = value; }
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal virtual void DestroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool enabledSelf = true;
        internal bool awoken;
        internal bool live;
        internal bool started;

        // Raised when the behaviour stops being active and enabled (UniRx's TakeUntilDisable listens).
        internal event Action disabled;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value)
                    return;
                enabledSelf = value;
                Sync();
            }
        }

        public bool isActiveAndEnabled => live;

        internal void Sync()
        {
            if (destroyed || gameObject == null)
                return;
            var goActive = gameObject.activeInHierarchy;
            if (goActive && !awoken)
            {
                awoken = true;
                EngineLoop.behaviours.Add(this);
                CallMessage("Awake");
            }
            var now = gameObject.activeInHierarchy && enabledSelf && awoken && !destroyed;
            if (now && !live)
            {
                live = true;
                CallMessage("OnEnable");
            }
            else if (!now && live)
            {
                live = false;
                CallMessage("OnDisable");
                disabled?.Invoke();
            }
        }

        internal override void DestroyNow()
        {
            if (live)
            {
                live = false;
                CallMessage("OnDisable");
                disabled?.Invoke();
            }
            if (awoken)
                CallMessage("OnDestroy");
            EngineLoop.behaviours.Remove(this);
            base.DestroyNow();
        }

        // Calls a message method (private ones too) by name, as Unity does; returns false when there is none.
        internal bool CallMessage(string methodName, object value = null)
        {
            var method = FindMethod(GetType(), methodName);
            if (method == null)
                return false;
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { value };
                var result = method.Invoke(this, args);
                if (result is IEnumerator routine && this is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string methodName)
        {
            if (methods.TryGetValue((type, methodName), out var found))
                return found;
            for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (found != null)
                    break;
            }
            methods[(type, methodName)] = found;
            return found;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Starts the routine even when the behaviour or its GameObject is inactive; Unity refuses
        /// there, logging an error and running nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in EngineLoop.coroutines.Where(c => c.owner == this))
                coroutine.done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                switch (waitingOn)
                {
                    case WaitForSeconds _: return Time.time >= resumeAt;
                    case Coroutine c: return c.done;
                    case CustomYieldInstruction y: return !y.keepWaiting;
                    case AsyncOperation op: return op.isDone;
                    default: return true;
                }
            }
        }

        // Runs the routine to its next yield.
        internal void Step()
        {
            while (stack.Count > 0 && !done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                waitingOn = top.Current;
                if (waitingOn is IEnumerator nested && !(waitingOn is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                if (waitingOn is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                return;
            }
            done = true;
        }
    }
}
