// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        // Instantiate: a copy whose listeners on cloned components point at the clones.
        internal UnityEventBase CloneFor(IDictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.calls = calls.Select(d => d.Target != null && map.TryGetValue(d.Target, out var t)
                ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        /// <summary>
        /// Setting text here only stores the value in this stub, unlike Unity, which also applies
        /// the character limit and raises onValueChanged.
        /// </summary>
        public string text { get; set; } = "";
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// Setting this only stores the value in this stub, unlike Unity, which moves the content
        /// to that scroll position.
        /// </summary>
        public Vector2 normalizedPosition { get; set; }
        public Vector2 velocity { get; set; }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
