// Stand-in for Unity's UI package (UnityEngine.UI) and UnityEvent: graphics keep their colour and
// print the texts they show; buttons, sliders and toggles raise their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 v) { foreach (var l in listeners.ToArray()) l(v); }
    }
}

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        float from = 1, to = 1, start, duration;
        bool realtime;
        public float GetAlpha()
        {
            float now = realtime ? Time.unscaledTime : Time.time;
            return duration <= 0 ? to : Mathf.Lerp(from, to, (now - start) / duration);
        }
        public void SetAlpha(float a) { from = to = a; duration = 0; }
        internal void Fade(float alpha, float d, bool ignoreTimeScale)
        {
            from = GetAlpha(); to = alpha; duration = d; realtime = ignoreTimeScale;
            start = realtime ? Time.unscaledTime : Time.time;
        }
    }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject g) => currentSelectedGameObject = g;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
        /// <summary>
        /// Sets the colour at once and ignores duration and useAlpha; Unity tweens the canvas
        /// renderer's colour over the duration and leaves the color property unchanged.
        /// </summary>
        public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) => color = c;
        public void SetAllDirty() { }

        /// <summary>The text this graphic shows, if it shows one.</summary>
        internal virtual string Shown => null;
        string printed;
        static Graphic() { Engine.frameHooks.Add(PrintShown); }
        /// <summary>Once a frame, each text that came into view or changed while in view is printed.</summary>
        static void PrintShown()
        {
            foreach (var g in Engine.FindAll<Graphic>(true))
            {
                string now = g.isActiveAndEnabled ? g.Shown : null;
                if (now == g.printed) continue;
                g.printed = now;
                if (!string.IsNullOrEmpty(now)) Engine.Print($"[text] {g.name}: {now}");
            }
        }
    }
    public abstract class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }

    public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public float fillAmount { get; set; } = 1;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public bool preserveAspect { get; set; }
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; }
    }

        public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        internal override string Shown => text;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// Does nothing here; in Unity it makes this the event system's selected object.
        /// </summary>
        public void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>What a click on the button does.</summary>
        public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        float current;
        public float value { get => current; set => Set(value, true); }
        public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, current); set => value = Mathf.Lerp(minValue, maxValue, value); }
        public void SetValueWithoutNotify(float v) => Set(v, false);
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (v == current) return;
            current = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        float current;
        /// <summary>
        /// Raises the event on every set, even when the value is unchanged; Unity's Scrollbar
        /// notifies only when the value changes.
        /// </summary>
        public float value { get => current; set { current = Mathf.Clamp01(value); onValueChanged.Invoke(current); } }
        public float size { get; set; } = 0.2f;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        /// <summary>
        /// A stored number here; Unity derives it from the content and viewport and moves the
        /// content when it is set.
        /// </summary>
        public float verticalNormalizedPosition { get; set; } = 1;
        public float horizontalNormalizedPosition { get; set; }
        public RectTransform content { get; set; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing, as there is no layout; Unity recalculates the layout of this rectangle and
        /// its children at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform r) { }
    }
}
