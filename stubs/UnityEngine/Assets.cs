// Stand-in for UnityEngine's PlayerPrefs, Resources, TextAsset and Sprite (Unity engine). PlayerPrefs persist as
// one JSON file under Application.persistentDataPath; Resources.Load reads Resources/<path>.json|.txt beside the
// program, or a prefab the host registered; a missing asset gives null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        // The host registers the prefabs a Unity build would hold under Resources.
        public static void Register(string path, GameObject asset)
        {
            asset.isAsset = true;
            TakeOutOfScene(asset);
            prefabs[path] = asset;
        }

        // A prefab's objects are no scene's: Find does not see them and their scripts get no frames.
        static void TakeOutOfScene(GameObject go)
        {
            GameObject.all.Remove(go);
            foreach (var behaviour in go.GetComponents<Behaviour>())
                EngineLoop.behaviours.Remove(behaviour);
            foreach (var child in go.transform.children)
                TakeOutOfScene(child.gameObject);
        }

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab))
                return prefab;
            foreach (var extension in new[] { ".json", ".txt" })
            {
                var file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        // A value read back from the file is a long; one set since is an int.
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && (v is long || v is int) ? System.Convert.ToInt32(v) : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }

        // What a new start of the player sees: the values as last saved.
        internal static void Reload()
        {
            values = null;
        }
    }
}
