// Stand-in for UnityEngine.RemoteSettings (Unity Analytics' remote settings, a network service here): it holds no
// keys, so the game's defaults apply.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static bool HasKey(string key) => false;

        public static int GetInt(string key, int defaultValue = 0) => defaultValue;

        public static string GetString(string key, string defaultValue = "") => defaultValue;
    }
}
