// Stand-in for DoozyUI (a Unity asset-store UI package): a UI element is the GameObject named after it; showing it
// activates that object, hiding it deactivates it. The navigation history records what each step showed and hid;
// Back undoes the last step, or publishes MsgEmptyBack when there is none. UIToggle fires OnClickToggleOn/Off on a user click only.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DoozyUI
{
    // The back key pressed with nothing left to go back to.
    public class MsgEmptyBack
    {
    }

    public class NavigationPointer
    {
        public string category;
        public string name;

        public NavigationPointer(string category, string name)
        {
            this.category = category;
            this.name = name;
        }
    }

    public class NavigationPointerData
    {
        public bool addToNavigationHistory;
        public List<NavigationPointer> show = new List<NavigationPointer>();
        public List<NavigationPointer> hide = new List<NavigationPointer>();
    }

    public static class UINavigation
    {
        static readonly List<NavigationPointerData> history = new List<NavigationPointerData>();

        // The history belongs to the scene's UI: a new scene starts with none.
        static UINavigation()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => history.Clear();
        }

        public static int HistoryCount => history.Count;

        public static void UpdateTheNavigationHistory(NavigationPointerData data, bool backButtonPressed = false)
        {
            data.hide.ForEach(p => SetVisible(p, false));
            data.show.ForEach(p => SetVisible(p, true));
            if (data.addToNavigationHistory)
                history.Add(data);
        }

        public static void ClearNavigationHistory()
        {
            history.Clear();
        }

        // Goes back one step: hides what it showed and shows again what it hid. False when there is no step.
        internal static bool Back()
        {
            if (history.Count == 0)
                return false;
            var last = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            last.show.ForEach(p => SetVisible(p, false));
            last.hide.ForEach(p => SetVisible(p, true));
            return true;
        }

        static void SetVisible(NavigationPointer pointer, bool visible)
        {
            var element = GameObject.all.LastOrDefault(go => go.name == pointer.name && (go.transform.parent == null || go.transform.parent.gameObject.activeInHierarchy));
            if (element == null)
            {
                Debug.LogWarning("[DoozyUI] no UI element " + pointer.category + "/" + pointer.name);
                return;
            }
            element.SetActive(visible);
        }
    }

    public class UIManager : MonoBehaviour
    {
        static UIManager instance;
        static int backButtonDisabled;

        public bool isMusicOn = true;
        public bool isSoundOn = true;

        public static UIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("UIManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<UIManager>();
                }
                return instance;
            }
        }

        public static void DisableBackButton()
        {
            backButtonDisabled++;
        }

        public static void EnableBackButton()
        {
            if (backButtonDisabled > 0)
                backButtonDisabled--;
        }

        // The back key (or a Back button): one step back in the navigation history, unless disabled. With no step
        // left, it publishes MsgEmptyBack.
        public static void BackButtonEvent()
        {
            if (backButtonDisabled > 0)
                return;
            if (!UINavigation.Back())
                UniRx.MessageBroker.Default.Publish(new MsgEmptyBack());
        }
    }

    public class UIToggle : MonoBehaviour, IPointerClickHandler
    {
        public UnityEngine.UI.Toggle Toggle;
        public UnityEvent OnClickToggleOn = new UnityEvent();
        public UnityEvent OnClickToggleOff = new UnityEvent();

        public bool IsOn
        {
            get => Toggle.isOn;
            set => Toggle.isOn = value;
        }

        // Runs after the Toggle on the same object has flipped.
        public void OnPointerClick()
        {
            if (Toggle.isOn)
                OnClickToggleOn.Invoke();
            else
                OnClickToggleOff.Invoke();
        }
    }
}
