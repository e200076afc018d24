// Stand-in for the Unity engine's UI (no Unity on these machines): texts, images, buttons with
// click listeners, and the event system that lets clicks through while it is enabled.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>While it is disabled no click reaches a button (the host checks it).</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get
            {
                GameObject g = GameObject.Find("EventSystem");
                return g == null ? null : g.GetComponent<EventSystem>();
            }
        }
    }
}
