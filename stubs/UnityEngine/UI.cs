// Stand-in for UnityEngine.UI and the pointer click of UnityEngine.EventSystems (Unity's uGUI): Button, Text,
// Image, Toggle. A click reaches a Button or Toggle only while it is active, enabled and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick();
    }

    public static class ExecuteEvents
    {
        // What a tap on the object does: every click handler on it runs, in component order; an exception is
        // printed and the rest go on, as in Unity.
        public static bool Click(GameObject target)
        {
            var handled = false;
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled)
                    continue;
                try
                {
                    handler.OnPointerClick();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
                handled = true;
            }
            return handled;
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick()
        {
            if (interactable)
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        bool m_IsOn = true;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick()
        {
            if (interactable)
                isOn = !isOn;
        }
    }

    public class Text : MonoBehaviour
    {
        [SerializeField]
        string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField]
        Sprite m_Sprite;

        [SerializeField]
        Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
