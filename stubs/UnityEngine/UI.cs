// Stand-in for Unity UI (UnityEngine.UI), UnityEngine.EventSystems, UnityEngine.Events and
// UnityEngine.Assertions: widgets that keep their state, and clicks that the host sends to
// Button.onClick and every IPointerClickHandler on the object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { calls.Add(a); }
        public void RemoveListener(UnityAction a) { calls.Remove(a); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
        internal override void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap)
        {
            calls.AddRange(((UnityEvent)other).calls.Select(c => (UnityAction)remap(c)));
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { calls.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { calls.Remove(a); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 v) { foreach (var c in calls.ToList()) c(v); }
        internal override void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap)
        {
            calls.AddRange(((UnityEvent<T0>)other).calls.Select(c => (UnityAction<T0>)remap(c)));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position; }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        /// <summary>A click: Button.onClick when interactable, then every IPointerClickHandler on the object.</summary>
        public static void Click(GameObject g)
        {
            var data = new PointerEventData { position = g.transform.position };
            foreach (var b in g.GetComponents<UI.Button>()) if (b.interactable && b.enabled) b.onClick.Invoke();
            foreach (var h in g.GetComponents<IPointerClickHandler>())
                if (!(h is Behaviour be) || be.isActiveAndEnabled) h.OnPointerClick(data);
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool c, string m = null) { if (!c) throw new Exception(m ?? "assertion failed"); }
        public static void IsNotNull(object o, string m = null) { IsTrue(o != null, m); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite, overrideSprite;
        public float fillAmount = 1;
        public bool preserveAspect;
    }

    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string _text = "";
        public int characterLimit;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnChangeEvent onEndEdit = new OnChangeEvent();
        public string text { get { return _text; } set { _text = value ?? ""; onValueChanged.Invoke(_text); } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        float _value;
        public float size = 0.2f;
        public int numberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value { get { return _value; } set { _value = Mathf.Clamp01(value); onValueChanged.Invoke(_value); } }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }

    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }
}
