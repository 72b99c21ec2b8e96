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

    public abstract class UnityEventBase
    {
        internal abstract void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { calls.Add(a); }
        public void RemoveListener(UnityAction a) { calls.Remove(a); }
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
        internal override void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap)
        {
            calls.AddRange(((UnityEvent)other).calls.Select(c => (UnityAction)remap(c)));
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
        /// <summary>
        /// A click: Button.onClick when interactable, then every IPointerClickHandler on the object.
        /// A handler's exception is logged and the click goes on, as the engine's event system does.
        /// </summary>
        public static void Click(GameObject g)
        {
            var data = new PointerEventData { position = g.transform.position };
            foreach (var b in g.GetComponents<UI.Button>())
                if (b.interactable && b.enabled) Execute(b.onClick.Invoke);
            foreach (var h in g.GetComponents<IPointerClickHandler>())
                if (!(h is Behaviour be) || be.isActiveAndEnabled) Execute(() => h.OnPointerClick(data));
        }

        static void Execute(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Imported by the game, which calls none of its members.</summary>
    public static class Assert { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        string _text = "";
        /// <summary>Reads "" after a null is set, as the engine's Text does.</summary>
        public string text { get { return _text; } set { _text = value ?? ""; } }
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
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
        string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Scrollbar : Selectable
    {
        float _value;
        public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 velocity;
    }

    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }
}
