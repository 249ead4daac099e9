// Stand-in for Unity's UI (UnityEngine.UI) and its event system (UnityEngine.EventSystems): the
// widgets hold their state, onClick.Invoke runs its listeners, and pointer events are delivered by
// the start's commands through EventSystem.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
    }

    public class Shadow : UIBehaviour
    {
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable = true;

        public Selectable FindSelectableOnDown() { return Next(1); }
        public Selectable FindSelectableOnUp() { return Next(-1); }
        public Selectable FindSelectableOnRight() { return Next(1); }

        /// <summary>The next active selectable among the siblings' subtrees of the same parent, in order.</summary>
        private Selectable Next(int step)
        {
            var parent = transform.parent;
            if (parent == null) return null;
            var all = new List<Selectable>(parent.GetComponentsInChildren<Selectable>());
            var i = all.IndexOf(this) + step;
            return i >= 0 && i < all.Count ? all[i] : null;
        }

        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData eventData) { Select(); }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [SerializeField] private string textValue = "";

        public string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }

        /// <summary>A click selects the field for typing.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Select();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public GameObject pointerEnter, pointerPress;
        public RaycastResult pointerCurrentRaycast;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        /// <summary>Delivers a pointer event to the handlers of an object, as a finger on the screen would.</summary>
        public static bool Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> handler) where T : IEventSystemHandler
        {
            var any = false;
            if (target == null || !target.activeInHierarchy) return false;
            foreach (var h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.enabled)
                {
                    handler(h, data);
                    any = true;
                }
            return any;
        }
    }
}
