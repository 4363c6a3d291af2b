// Stand-in for UniRx's Observable factories and operators (a Unity package with no NuGet build). The frame-based
// ones (NextFrame, Timer, Interval, BatchFrame, EveryApplicationPause, TakeUntilDisable) run on the engine
// stand-in's frame loop and simulated time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped)
                onNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped)
                return;
            stopped = true;
            onError(error);
        }

        public void OnCompleted()
        {
            if (stopped)
                return;
            stopped = true;
            onCompleted();
        }
    }

    // Ticks a callback on each engine frame after the one it was made in, until disposed.
    sealed class FrameTicker : IDisposable
    {
        readonly Action tick;

        public FrameTicker(Action tick)
        {
            var frame = Time.frameCount;
            this.tick = () =>
            {
                if (Time.frameCount > frame)
                    tick();
            };
            EngineLoop.updated += this.tick;
        }

        public void Dispose() => EngineLoop.updated -= tick;
    }

    public static class Observable
    {
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        internal static IObserver<T> Observer<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            new AnonymousObserver<T>(onNext, onError, onCompleted);

        public static IObservable<Unit> NextFrame() => Create<Unit>(o =>
        {
            IDisposable ticker = null;
            ticker = new FrameTicker(() =>
            {
                ticker.Dispose();
                o.OnNext(Unit.Default);
                o.OnCompleted();
            });
            return ticker;
        });

        /// <summary>
        /// The scheduler argument is ignored: the timer always runs on the frame loop and fires on
        /// the first frame whose simulated Time.time is within half a frame of the due time, unlike
        /// UniRx, which times it with the given scheduler.
        /// </summary>
        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler) => Create<long>(o =>
        {
            var due = Time.time + (float)dueTime.TotalSeconds;
            IDisposable ticker = null;
            ticker = new FrameTicker(() =>
            {
                if (Time.time + EngineLoop.FrameTime / 2 < due)
                    return;
                ticker.Dispose();
                o.OnNext(0);
                o.OnCompleted();
            });
            return ticker;
        });

        public static IObservable<long> Interval(TimeSpan period) => Create<long>(o =>
        {
            var seconds = (float)period.TotalSeconds;
            var next = Time.time + seconds;
            long count = 0;
            return new FrameTicker(() =>
            {
                if (Time.time + EngineLoop.FrameTime / 2 < next)
                    return;
                next += seconds;
                o.OnNext(count++);
            });
        });

        public static IObservable<bool> EveryApplicationPause() => Create<bool>(o =>
        {
            Action<bool> handler = o.OnNext;
            EngineLoop.applicationPaused += handler;
            return Disposable.Create(() => EngineLoop.applicationPaused -= handler);
        });

        /// <summary>
        /// An exception thrown by the predicate propagates out of the source's OnNext here; UniRx
        /// catches it and sends it to OnError instead.
        /// </summary>
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Create<T>(o =>
            source.Subscribe(Observer<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));

        /// <summary>
        /// As with Where, an exception from the selector propagates to the caller of OnNext rather
        /// than going to OnError as in UniRx.
        /// </summary>
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Create<TR>(o =>
            source.Subscribe(Observer<T>(v => o.OnNext(selector(v)), o.OnError, o.OnCompleted)));

        public static IObservable<T> First<T>(this IObservable<T> source) => Create<T>(o =>
        {
            var done = false;
            IDisposable subscription = null;
            subscription = source.Subscribe(Observer<T>(v =>
            {
                if (done)
                    return;
                done = true;
                subscription?.Dispose();
                o.OnNext(v);
                o.OnCompleted();
            }, o.OnError, () =>
            {
                if (!done)
                    o.OnError(new InvalidOperationException("sequence is empty"));
            }));
            if (done)
                subscription.Dispose();
            return subscription;
        });

        // Subscribes again each time the source completes.
        public static IObservable<T> Repeat<T>(this IObservable<T> source) => Create<T>(o =>
        {
            var disposed = false;
            IDisposable current = null;
            void Subscribe()
            {
                current = source.Subscribe(Observer<T>(o.OnNext, o.OnError, () =>
                {
                    if (!disposed)
                        Subscribe();
                }));
            }
            Subscribe();
            return Disposable.Create(() =>
            {
                disposed = true;
                current.Dispose();
            });
        });

        public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator) => Create<T>(o =>
        {
            var hasValue = false;
            var acc = default(T);
            return source.Subscribe(Observer<T>(v =>
            {
                acc = hasValue ? accumulator(acc, v) : v;
                hasValue = true;
                o.OnNext(acc);
            }, o.OnError, o.OnCompleted));
        });

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => source.StartWith(() => value);

        internal static IObservable<T> StartWith<T>(this IObservable<T> source, Func<T> value) => Create<T>(o =>
        {
            o.OnNext(value());
            return source.Subscribe(o);
        });

        public static IObservable<T> Merge<T>(this IObservable<T> source, params IObservable<T>[] others) => Create<T>(o =>
        {
            var all = new[] { source }.Concat(others).ToList();
            var running = all.Count;
            var subscriptions = new CompositeDisposable();
            foreach (var s in all)
            {
                subscriptions.Add(s.Subscribe(Observer<T>(o.OnNext, o.OnError, () =>
                {
                    if (--running == 0)
                        o.OnCompleted();
                })));
            }
            return subscriptions;
        });

        // Collects the values of one frame and emits them together on the next frame.
        public static IObservable<IList<T>> BatchFrame<T>(this IObservable<T> source) => Create<IList<T>>(o =>
        {
            var batch = new List<T>();
            IDisposable ticker = null;
            var subscription = source.Subscribe(Observer<T>(v =>
            {
                batch.Add(v);
                if (ticker != null)
                    return;
                ticker = new FrameTicker(() =>
                {
                    ticker.Dispose();
                    ticker = null;
                    var list = batch;
                    batch = new List<T>();
                    o.OnNext(list);
                });
            }, o.OnError, o.OnCompleted));
            return Disposable.Create(() =>
            {
                subscription.Dispose();
                ticker?.Dispose();
            });
        });

        // Emits the latest value of each source once all have one, and again on every change.
        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources) => Create<IList<T>>(o =>
        {
            var list = sources.ToList();
            var values = new T[list.Count];
            var has = new bool[list.Count];
            var subscriptions = new CompositeDisposable();
            for (int i = 0; i < list.Count; i++)
            {
                var index = i;
                // Completion of each source is dropped, so the result never completes, even after
                // every source has completed; UniRx's CombineLatest completes once all sources
                // complete.
                subscriptions.Add(list[i].Subscribe(Observer<T>(v =>
                {
                    values[index] = v;
                    has[index] = true;
                    if (has.All(h => h))
                        o.OnNext(values.ToList());
                }, o.OnError, () => { })));
            }
            return subscriptions;
        });

        public static IReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source) => new ReadOnlyReactiveProperty<T>(source);

        // Completes when the component is disabled or destroyed.
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target) => Create<T>(o =>
        {
            // The cast throws InvalidCastException for a Component that is not a Behaviour, such
            // as a Transform, whereas UniRx accepts any Component here.
            var behaviour = (Behaviour)target;
            IDisposable subscription = null;
            Action stop = null;
            stop = () =>
            {
                behaviour.disabled -= stop;
                subscription?.Dispose();
                o.OnCompleted();
            };
            behaviour.disabled += stop;
            subscription = source.Subscribe(o);
            return Disposable.Create(() =>
            {
                behaviour.disabled -= stop;
                subscription.Dispose();
            });
        });

        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation operation, IProgress<float> progress = null) => Create<AsyncOperation>(o =>
        {
            if (operation.isDone)
            {
                o.OnNext(operation);
                o.OnCompleted();
                return Disposable.Empty;
            }
            Action<AsyncOperation> handler = op =>
            {
                // Progress is reported only once, at completion, and never when the operation was
                // already done at subscribe time; UniRx reports it each frame while the operation
                // runs.
                progress?.Report(op.progress);
                o.OnNext(op);
                o.OnCompleted();
            };
            operation.completed += handler;
            return Disposable.Create(() => operation.completed -= handler);
        });
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(Observable.Observer<T>(onNext, e => throw e, () => { }));
    }

    public static class DisposableExtensions
    {
        // Disposed when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            component.gameObject.disposeOnDestroy.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent) => Observable.Create<Unit>(o =>
        {
            UnityAction call = () => o.OnNext(Unit.Default);
            unityEvent.AddListener(call);
            return Disposable.Create(() => unityEvent.RemoveListener(call));
        });

        public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent) => Observable.Create<T>(o =>
        {
            UnityAction<T> call = o.OnNext;
            unityEvent.AddListener(call);
            return Disposable.Create(() => unityEvent.RemoveListener(call));
        });
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => button.onClick.AsObservable();
    }
}
