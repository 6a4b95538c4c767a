// Stand-in for the game engine's UI API (UnityEngine.UI, UnityEngine.EventSystems): what the menus
// call. Nothing is drawn: `show` of the host loop prints it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        /// <summary>Listeners are added at run time, so a copy of the button starts with none.</summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        [field: SerializeField]
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        [field: SerializeField]
        public Color color { get; set; } = Color.white;
        [field: SerializeField]
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
