// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events (Unity engine, not
// rebuilt; nothing is drawn): the widgets keep the state src/ sets, events can be invoked, buttons
// can be clicked, and the raycaster finds the graphics under a screen point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Any EventSystem found in the scene is returned, where Unity returns the one it has made
        /// current.
        /// </summary>
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
        public GameObject currentSelectedGameObject { get; }
    }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; }
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    /// <summary>Receives drag events; each handler does nothing until overridden.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; } = new Material(Shader.Find("UI/Default"));
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        internal protected override void CopyEngineState(Component clone, Func<object, object> map)
        {
            var g = (Graphic)clone; g.color = color; g.material = material;
        }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1f;
        public void SetNativeSize() { if (sprite != null && sprite.texture != null) rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height); }
        internal protected override void CopyEngineState(Component clone, Func<object, object> map)
        {
            base.CopyEngineState(clone, map); var i = (Image)clone; i.sprite = sprite; i.fill = fill;
        }
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        internal protected override void CopyEngineState(Component clone, Func<object, object> map)
        {
            base.CopyEngineState(clone, map); var t = (Text)clone; t.text = text; t.fontSize = fontSize;
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        Graphic target;
        /// <summary>The graphic on the same object (a blank scene button's is its Image).</summary>
        public Graphic targetGraphic { get { return target ?? (target = GetComponents<Graphic>().FirstOrDefault() ?? GetComponent<Image>()); } }
        public Image image { get { return targetGraphic as Image; } }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        internal protected override void CopyEngineState(Component clone, Func<object, object> map) { ((Selectable)clone).interactable = interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        /// <summary>A tap: clicks only when the button is active, enabled and interactable, as Unity's does.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        bool on = true;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; } = new ScrollEvent();
        float v;
        public float value { get { return v; } set { float c = Mathf.Clamp01(value); if (c == v) return; v = c; onValueChanged.Invoke(c); } }
    }

    /// <summary>
    /// Holds no state and scrolls nothing, unlike Unity's ScrollRect.
    /// </summary>
    public class ScrollRect : UIBehaviour { }

    public class InputField : Selectable
    {
        public enum ContentType { Standard }
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
        public ContentType contentType { get; set; }
        /// <summary>The player types <paramref name="typed"/> and leaves the field, as the keyboard does.</summary>
        public void Type(string typed) { text = typed; onEndEdit.Invoke(text); }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>Every graphic under this raycaster whose rectangle holds the screen point, topmost first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector2 p = eventData.position;
            foreach (Graphic g in GetComponentsInChildren<Graphic>().Reverse())
            {
                RectTransform r = g.rectTransform;
                Vector3 c = r.position, s = r.lossyScale;
                // The point is compared with each graphic's centre in world units, as if those
                // were screen pixels; Unity maps the point through the canvas camera and honours
                // raycastTarget and draw order.
                if (Mathf.Abs(p.x - c.x) <= r.sizeDelta.x * s.x / 2 && Mathf.Abs(p.y - c.y) <= r.sizeDelta.y * s.y / 2)
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>No layout groups are simulated: positions are what the code set.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
