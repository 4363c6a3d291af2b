// Stand-in for UniRx (a Unity package with no NuGet build): Unit, disposables, Subject, ReactiveProperty,
// ReactiveCollection and MessageBroker, running on the engine stand-in's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace UniRx
{
    public struct Unit
    {
        public static Unit Default => default;
    }

    public interface IScheduler
    {
    }

    public static class Scheduler
    {
        sealed class MainThread : IScheduler
        {
        }

        /// <summary>
        /// A marker with no members that schedules nothing; Timer ignores whichever scheduler it is
        /// given.
        /// </summary>
        public static IScheduler MainThreadIgnoreTimeScale { get; } = new MainThread();
    }

    public static class Disposable
    {
        sealed class ActionDisposable : IDisposable
        {
            Action action;

            public ActionDisposable(Action action)
            {
                this.action = action;
            }

            public void Dispose()
            {
                var a = action;
                action = null;
                a?.Invoke();
            }
        }

        public static IDisposable Empty { get; } = new ActionDisposable(null);

        public static IDisposable Create(Action dispose) => new ActionDisposable(dispose);
    }

    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public void Add(IDisposable item)
        {
            if (disposed)
                item.Dispose();
            else
                items.Add(item);
        }

        public void Clear()
        {
            var list = items.ToList();
            items.Clear();
            list.ForEach(d => d.Dispose());
        }

        public void Dispose()
        {
            disposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) => items.Contains(item);

        public void CopyTo(IDisposable[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public bool Remove(IDisposable item)
        {
            var removed = items.Remove(item);
            if (removed)
                item.Dispose();
            return removed;
        }

        public IEnumerator<IDisposable> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool completed;

        public void OnNext(T value)
        {
            foreach (var o in observers.ToList())
                o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            completed = true;
            foreach (var o in observers.ToList())
                o.OnError(error);
            observers.Clear();
        }

        public void OnCompleted()
        {
            completed = true;
            foreach (var o in observers.ToList())
                o.OnCompleted();
            observers.Clear();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // A late subscriber gets OnCompleted even when the subject ended with OnError; UniRx's
            // Subject passes the stored error to it instead.
            if (completed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }

        bool HasValue { get; }
    }

    // Emits its current value on subscribe, then each change to another value.
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        readonly Subject<T> subject = new Subject<T>();
        T value;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public bool HasValue => true;

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return subject.Subscribe(observer);
        }

        public override string ToString() => value?.ToString();
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    // Holds the latest value of its source once it has one; subscribers get that value, then the changes.
    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly Subject<T> subject = new Subject<T>();
        readonly IDisposable source;

        public ReadOnlyReactiveProperty(IObservable<T> source)
        {
            // Only values are forwarded: completion of the source never reaches subscribers, and
            // an error is rethrown by the onNext-only Subscribe, whereas UniRx passes both on to
            // them.
            this.source = source.Subscribe(v =>
            {
                if (HasValue && EqualityComparer<T>.Default.Equals(Value, v))
                    return;
                HasValue = true;
                Value = v;
                subject.OnNext(v);
            });
        }

        public T Value { get; private set; }

        public bool HasValue { get; private set; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (HasValue)
                observer.OnNext(Value);
            return subject.Subscribe(observer);
        }

        public void Dispose() => source.Dispose();
    }

    public class ReactiveCollection<T> : Collection<T>
    {
        readonly Subject<int> countChanged = new Subject<int>();

        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
        {
            return notifyCurrentCount ? countChanged.StartWith(() => Count) : countChanged;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            countChanged.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            countChanged.OnNext(Count);
        }

        protected override void ClearItems()
        {
            var before = Count;
            base.ClearItems();
            if (before > 0)
                countChanged.OnNext(Count);
        }
    }

    public class MessageBroker
    {
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public static MessageBroker Default { get; } = new MessageBroker();

        Subject<T> SubjectOf<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var subject))
                subjects[typeof(T)] = subject = new Subject<T>();
            return (Subject<T>)subject;
        }

        public void Publish<T>(T message) => SubjectOf<T>().OnNext(message);

        public IObservable<T> Receive<T>() => SubjectOf<T>();
    }
}
