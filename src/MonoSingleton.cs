/*
 * Lazy singleton for MonoBehaviours. Instance returns the cached object. If there is none, it
 * searches the scene, and if that also fails it creates a new GameObject named after the type and
 * adds the component. Once a component of this type is destroyed or the app quits, Instance
 * returns null for good, so nothing is created again during teardown.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected MonoSingleton() { }

    private static T _instance;
    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }

            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name, typeof(T));
                    _instance = go.GetComponent<T>();
                    _instance.gameObject.name = _instance.GetType().Name;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Only checks the cached reference; it never searches the scene or creates an instance.
    /// </summary>
    public static bool HasInstance
    {
        get
        {
            return !IsDestroyed;
        }
    }
    public static bool IsDestroyed
    {
        get
        {
            if (_instance == null)
            {
                return true;
            }
            return false;
        }
    }

    private static bool applicationIsQuitting = false;

    /// <summary>
    /// Overrides should call the base method so the reference is cleared and the quitting flag is
    /// set.
    /// </summary>
    protected virtual void OnDestroy()
    {
        _instance = null;
        applicationIsQuitting = true;
    }

    protected virtual void OnApplicationQuit()
    {
        _instance = null;
        applicationIsQuitting = true;
    }
}
