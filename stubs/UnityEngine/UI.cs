// Stand-in for UnityEngine.Events and the uGUI widgets (UnityEngine.UI): widgets keep their
// state (text, sprite, colour, value, interactable) and call their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine
{
    /// <summary>What a UI part shows, for the host's `show` (not a Unity API).</summary>
    public interface IShown
    {
        string Shown { get; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public RenderMode renderMode;
        public bool pixelPerfect;
        public float planeDistance = 100;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Null until set here; Unity's getter gives the default UI material when none is set.
        /// </summary>
        public virtual Material material { get; set; }
    }

    public class Text : Graphic, IShown
    {
        public string text = "";
        string IShown.Shown => "text=\"" + text + "\"";
    }

    public class Image : Graphic, IShown
    {
        public Sprite sprite;
        /// <summary>
        /// Reads and writes sprite itself; in Unity it is a separate sprite shown in place of
        /// sprite, and setting it leaves sprite unchanged.
        /// </summary>
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        string IShown.Shown => "sprite=" + (sprite == null ? "none" : sprite.name);
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        public virtual bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable, IShown
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        string IShown.Shown => interactable ? "button" : "button(off)";
    }

    public class Toggle : Selectable, IShown
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        string IShown.Shown => "toggle=" + (on ? "on" : "off");
    }

    public class Slider : Selectable, IShown
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float v;
        public float value { get => v; set { value = Mathf.Clamp(value, minValue, maxValue); if (v == value) return; v = value; onValueChanged.Invoke(value); } }
        string IShown.Shown => "value=" + v;
    }

    public class Scrollbar : Selectable, IShown
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float v;
        public float value { get => v; set { value = Mathf.Clamp01(value); if (v == value) return; v = value; onValueChanged.Invoke(value); } }
        string IShown.Shown => "value=" + v;
    }

    public class InputField : Selectable, IShown
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        string t = "";
        public string text
        {
            get => t;
            set
            {
                value ??= "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (t == value) return;
                t = value;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>
        /// Does nothing; Unity gives the field keyboard focus.
        /// </summary>
        public void ActivateInputField() { }
        string IShown.Shown => "input=\"" + t + "\"";
    }

    public abstract class LayoutGroup : MonoBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode;
        public ScreenMatchMode screenMatchMode;
        public float referencePixelsPerUnit = 100;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}
