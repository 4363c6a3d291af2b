// Stand-in for UnityEngine.Input (Unity engine): the touches and keys of the current frame, fed by the host one
// frame at a time and cleared at the end of that frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }

        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void EndOfFrame()
        {
            touches.Clear();
            keysDown.Clear();
        }
    }
}
