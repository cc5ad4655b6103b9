// Stand-in for part of the Unity engine: UnityEngine.UI widgets and UnityEngine.EventSystems.
// Widgets keep their state (text, sprite, fill, colour, toggles, sliders); nothing is drawn and
// no pointer events are raised: the host taps a button with button.onClick.Invoke().
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    // SetSelectedGameObject sends OnDeselect to the old selection and OnSelect to the new one.
    public class EventSystem : UIBehaviour
    {
        GameObject m_Selected;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_Selected == selected) return;
            GameObject old = m_Selected;
            m_Selected = selected;
            foreach (IDeselectHandler h in Handlers<IDeselectHandler>(old)) h.OnDeselect(new BaseEventData(this));
            foreach (ISelectHandler h in Handlers<ISelectHandler>(selected)) h.OnSelect(new BaseEventData(this));
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.enabled)) list.Add((T)(object)c);
            }
            return list;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>
        /// Both directions always give null here, whereas Unity follows the selectable's navigation
        /// settings to find a neighbour.
        /// </summary>
        public virtual Selectable FindSelectableOnLeft() { return null; }
        public virtual Selectable FindSelectableOnRight() { return null; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn raises no event, where Unity's Toggle fires onValueChanged.
        /// </summary>
        public bool isOn { get; set; } = true;
    }

    public class Slider : Selectable
    {
        float m_Value;

        /// <summary>
        /// The value is clamped to a fixed 0 to 1 and no event is raised; Unity's Slider clamps to
        /// its minValue to maxValue range and fires onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    // horizontalNormalizedPosition moves the content across the ScrollRect's own rect: 0 puts the
    // content's left edge at the view's left edge, 1 its right edge at the view's right edge.
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }

        void Span(out float viewLeft, out float range, out float pivotOffset)
        {
            RectTransform view = transform as RectTransform;
            float vw = view == null ? 0f : view.sizeDelta.x;
            viewLeft = view == null ? 0f : -vw * view.pivot.x;
            range = content.sizeDelta.x - vw;
            pivotOffset = content.pivot.x * content.sizeDelta.x;
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                if (content == null) return 0f;
                float viewLeft, range, pivotOffset;
                Span(out viewLeft, out range, out pivotOffset);
                float left = content.localPosition.x - pivotOffset;
                if (range <= 0f) return left < viewLeft ? 1f : 0f;
                return (viewLeft - left) / range;
            }
            set
            {
                if (content == null) return;
                float viewLeft, range, pivotOffset;
                Span(out viewLeft, out range, out pivotOffset);
                Vector3 p = content.localPosition;
                p.x = viewLeft - value * range + pivotOffset;
                content.localPosition = p;
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        string m_Text = string.Empty;
        SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
    }

    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }
}
