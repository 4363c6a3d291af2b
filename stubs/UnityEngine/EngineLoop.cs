// The engine stand-in's player loop (plays the part of Unity's native player): the host and the tests drive it
// frame by frame with a fixed time step, so runs repeat exactly. Order in a frame: Start, Update, UniRx and
// DOTween ticks, coroutines, then the end of the frame (destroys, scene loads).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("Player")]

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool inFrame;

        // UniRx's frame and timer operators and DOTween's tweens tick here, once a frame after Update.
        internal static event Action updated;

        internal static event Action<bool> applicationPaused;

        // Runs the [RuntimeInitializeOnLoadMethod] hooks of one load type, as the player does at start.
        public static void RunInitializeHooks(Assembly assembly, RuntimeInitializeLoadType loadType)
        {
            var hooks = assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == loadType);
            foreach (var hook in hooks)
            {
                try
                {
                    hook.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        // Requests on the network: the host's time is simulated, so a frame waits for their answers (a reply comes
        // within a frame).
        internal static readonly List<System.Threading.Tasks.Task> requests = new List<System.Threading.Tasks.Task>();

        public static void Frame()
        {
            foreach (var request in requests.ToList())
            {
                try
                {
                    request.Wait(TimeSpan.FromSeconds(10));
                }
                catch (AggregateException)
                {
                }
            }
            requests.RemoveAll(request => request.IsCompleted);
            inFrame = true;
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.time = Time.frameCount * FrameTime;

            foreach (var b in behaviours.ToList())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    b.CallMessage("Start");
                }
            }
            foreach (var b in behaviours.ToList())
            {
                if (b.live && b.started)
                    b.CallMessage("Update");
            }

            foreach (var tick in updated?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    ((Action)tick)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            foreach (var c in coroutines.ToList())
            {
                if (c.done)
                    continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (c.Ready)
                    c.Step();
            }
            coroutines.RemoveAll(c => c.done);

            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list)
                {
                    if (o is GameObject go)
                        go.DestroyNow();
                    else if (o is Component c && !c.destroyed)
                        c.DestroyNow();
                }
            }
            SceneManager.EndOfFrame();
            Input.EndOfFrame();
            inFrame = false;
        }

        // Runs frames until the given simulated time has passed.
        public static void Run(float seconds)
        {
            var end = Time.time + seconds - FrameTime / 2;
            while (Time.time < end)
                Frame();
        }

        // The player going to the background (true) and coming back (false).
        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToList())
                b.CallMessage("OnApplicationPause", paused);
            applicationPaused?.Invoke(paused);
        }

        // The player quitting: OnApplicationQuit, then PlayerPrefs are written.
        public static void Quit()
        {
            foreach (var b in behaviours.ToList())
                b.CallMessage("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // A new start of the player reads the PlayerPrefs as last saved.
        public static void ReloadPlayerPrefs() => PlayerPrefs.Reload();
    }
}
