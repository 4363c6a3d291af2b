// The host (plays the Unity player's part): runs the game's [RuntimeInitializeOnLoadMethod] hooks in the player's
// order (BeforeSceneLoad, the first scene, the rest), builds each scene's objects when it loads, drives the frames,
// and carries out the typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Host
    {
        static bool started;

        public static void Start()
        {
            if (started)
                return;
            started = true;
            SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
            Scenes.RegisterPrefabs();
            var game = typeof(DataLoader).Assembly;
            EngineLoop.RunInitializeHooks(game, RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadScene(Scenes.First);
            EngineLoop.RunInitializeHooks(game, RuntimeInitializeLoadType.AfterSceneLoad);
            // The first frames: the scene's scripts start and the lobby settles.
            EngineLoop.Run(0.1f);
        }

        public static void Quit() => EngineLoop.Quit();

        public static string Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            var arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "show":
                    return Show();
                case "click":
                    var target = Find(arg);
                    if (target == null)
                        return "no active object " + arg;
                    if (!ExecuteEvents.Click(target) && !NguiClick(target))
                        return arg + " has nothing to click";
                    break;
                case "send":
                    var receiver = Find(arg);
                    if (receiver == null || words.Length < 3)
                        return "no active object " + arg;
                    receiver.SendMessage(words[2]);
                    break;
                case "back":
                    Input.keysDown.Add(KeyCode.Escape);
                    DoozyUI.UIManager.BackButtonEvent();
                    break;
                case "drag":
                    Drag(float.Parse(arg, CultureInfo.InvariantCulture),
                         words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0.2f);
                    return "";
                case "wait":
                    EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "";
                case "scene":
                    SceneManager.LoadScene(arg);
                    break;
                default:
                    return "unknown command: " + words[0];
            }
            EngineLoop.Frame();
            return "";
        }

        // One touch from the middle of the screen, moved DY pixels up (down when negative) over SECONDS (six frames by
        // default) and lifted while still moving, or held still when DY is 0; each frame takes its real time, as the
        // lobby times the finger by the clock.
        static void Drag(float dy, float seconds)
        {
            var start = new Vector2(100, 480);
            var frames = Math.Max(6, (int)Math.Round(seconds / EngineLoop.FrameTime));
            for (int i = 0; i <= frames; i++)
            {
                var phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : dy == 0 ? TouchPhase.Stationary : TouchPhase.Moved;
                Input.touches.Add(new Touch { phase = phase, position = new Vector2(start.x, start.y + dy * i / frames) });
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(EngineLoop.FrameTime));
            }
        }

        // An NGUI tap: the object's OnClick handlers (UIButtonMessage, the game's own buttons) get the message.
        static bool NguiClick(GameObject target)
        {
            if (!HasOnClick(target))
                return false;
            target.SendMessage("OnClick");
            return true;
        }

        static bool HasOnClick(GameObject go) =>
            go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);

        // An active object by name, or by the end of its path ("Play/TextLevel").
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var parts = path.Trim('/').Split('/');
            return GameObject.all.FirstOrDefault(go => go.activeInHierarchy && PathEndsWith(go.transform, parts));
        }

        static bool PathEndsWith(Transform tr, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, tr = tr.parent)
            {
                if (tr == null || tr.gameObject.name != parts[i])
                    return false;
            }
            return true;
        }

        // What a player sees: the counters, the sound state, then every active object with its text and controls.
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Coins {game.define.GLOBAL_SM.coinCnt:N0}  Jewels {game.define.GLOBAL_SM.JewelCnt:N0}  " +
                          $"Music {AudioController.CurrentMusic ?? "off"}  Effects {(game.define.GLOBAL_SM.EFF_ON ? "on" : "off")}");
            foreach (var root in GameObject.all.Where(go => go.transform.parent == null && go.activeInHierarchy).ToList())
                Describe(root.transform, 0, sb);
            return sb.ToString().TrimEnd();
        }

        static void Describe(Transform tr, int depth, StringBuilder sb)
        {
            var go = tr.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            var text = go.GetComponent<Text>()?.text ?? go.GetComponent<UILabel>()?.text;
            if (text != null)
                sb.Append(" \"").Append(text).Append('"');
            var button = go.GetComponent<Button>();
            if (button != null)
                sb.Append(button.interactable ? " [button]" : " [button, locked]");
            else if (HasOnClick(go))
                sb.Append(" [button]");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null)
                sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            sb.AppendLine();
            foreach (Transform child in tr)
            {
                if (child.gameObject.activeSelf)
                    Describe(child, depth + 1, sb);
            }
        }
    }
}
