// Stand-in for the Unity engine's UI, event system and events. Nothing is drawn, and the event
// system's raycast finds nothing under a touch.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() => current = this;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// The event system passed in is not kept, unlike Unity's PointerEventData, which remembers
        /// it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }
}
