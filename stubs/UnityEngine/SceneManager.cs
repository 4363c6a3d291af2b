// Stand-in for UnityEngine.SceneManagement and AsyncOperation (Unity engine): loading a scene destroys the old
// scene's objects (not DontDestroyOnLoad ones) and raises sceneLoaded, where the host builds the new scene's
// objects. LoadScene takes effect at the end of the frame (at once outside a frame); LoadSceneAsync a frame later.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress => isDone ? 1f : 0f;

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        static Scene active;
        static string pendingName;
        static LoadSceneMode pendingMode;
        static AsyncOperation pendingOperation;
        static int framesLeft;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!EngineLoop.inFrame)
            {
                Load(sceneName, mode);
                return;
            }
            pendingName = sceneName;
            pendingMode = mode;
            pendingOperation = new AsyncOperation();
            framesLeft = 0;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingName = sceneName;
            pendingMode = LoadSceneMode.Single;
            pendingOperation = new AsyncOperation();
            framesLeft = 1;
            return pendingOperation;
        }

        internal static void EndOfFrame()
        {
            if (pendingName == null)
                return;
            if (framesLeft-- > 0)
                return;
            var sceneName = pendingName;
            var operation = pendingOperation;
            pendingName = null;
            pendingOperation = null;
            Load(sceneName, pendingMode);
            operation.Complete();
        }

        // An additive load keeps the objects already there and leaves the active scene as it was.
        static void Load(string sceneName, LoadSceneMode mode)
        {
            var scene = new Scene { name = sceneName };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in GameObject.all.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                    go.DestroyNow();
                active = scene;
            }
            Console.WriteLine("[Scene] " + sceneName + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
