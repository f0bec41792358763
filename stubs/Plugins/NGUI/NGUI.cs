// Stand-in for the NGUI plug-in: widgets keep their text, value, sprite name, colour, alpha and
// enabled state; buttons, toggles, inputs and event listeners call what is added to them when
// the OnClick/OnPress messages reach them (the host sends those for a click); tweens move over time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback call) { callback = call; }
    public void Execute() => callback?.Invoke();

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
    public static EventDelegate Add(List<EventDelegate> list, Callback call)
    {
        var d = new EventDelegate(call);
        list.Add(d);
        return d;
    }
    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); Add(list, call); }
}

public class UIWidget : MonoBehaviour, IShown
{
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
    public float alpha { get => color.a; set => color.a = value; }
    public virtual string Shown => null;
}

public class UILabel : UIWidget
{
    string t = "";
    /// <summary>A null text is kept as "", as NGUI's label does.</summary>
    public string text { get => t; set => t = value ?? ""; }
    public override string Shown => "text=\"" + text + "\"";
}

public class UISpriteData
{
    public string name;
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    /// <summary>
    /// Any name gives a 1 by 1 sprite here, even one the atlas does not hold. NGUI gives null for
    /// an unknown name and the sprite's real size otherwise.
    /// </summary>
    public UISpriteData GetSprite(string name) => new UISpriteData { name = name, width = 1, height = 1 };
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
    public UISpriteData GetAtlasSprite() => atlas == null ? null : atlas.GetSprite(spriteName);
    public override string Shown => "sprite=" + spriteName + (alpha < 1 ? " alpha=" + alpha.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : "");
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public override string Shown => "sprite=" + (sprite2D == null ? "none" : sprite2D.name);
}

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public Sprite[] frames;
    public bool loop = true;
    float playedFor;
    public bool isPlaying => enabled;
    public void Play() => enabled = true;
    // As NGUI: it stops without frames, or after its last frame when it does not loop.
    void Update()
    {
        // Only the timing is kept here: no frame is ever shown. NGUI's animation sets the sprite
        // of its UI2DSprite or SpriteRenderer to each frame in turn.
        playedFor += Time.deltaTime;
        if (frames == null || frames.Length == 0 || (!loop && playedFor * framesPerSecond >= frames.Length)) enabled = false;
    }
}

public class UIButton : MonoBehaviour, IShown
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite = "", pressedSprite = "", disabledSprite = "";
    bool enabledState = true;
    public bool isEnabled
    {
        get => enabled && enabledState;
        set
        {
            enabledState = value;
            var s = GetComponent<UISprite>();
            if (s != null && !string.IsNullOrEmpty(value ? normalSprite : disabledSprite)) s.spriteName = value ? normalSprite : disabledSprite;
        }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
    string IShown.Shown => (isEnabled ? "button" : "button(off)") + (normalSprite != "" ? " sprite=" + normalSprite : "");
}

public class UIInput : MonoBehaviour, IShown
{
    public static UIInput current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int characterLimit;
    public UILabel label;
    string v = "";
    public string value
    {
        get => v;
        set
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (v == value) return;
            v = value;
            if (label != null) label.text = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
    string IShown.Shown => "input=\"" + v + "\"";
}

public class UIToggle : MonoBehaviour, IShown
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int group;
    public bool startsActive;
    bool? on;
    public bool value
    {
        get => on ?? startsActive;
        set
        {
            if (on == value) return;
            on = value;
            if (value && group != 0)
                foreach (var t in FindObjectsOfType<UIToggle>().Where(t => t != this && t.group == group)) t.value = false;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
    void OnClick() { if (enabled && !(value && group != 0)) value = !value; }
    string IShown.Shown => "toggle=" + (value ? "on" : "off");
}

public class UIProgressBar : MonoBehaviour, IShown
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float v;
    public float value
    {
        get => v;
        set { value = Mathf.Clamp01(value); if (v == value) return; v = value; EventDelegate.Execute(onChange); }
    }
    string IShown.Shown => "value=" + v.ToString("0.##");
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Empty in this stub, so the scroll position never moves. NGUI moves the view back to its
    /// start.
    /// </summary>
    public void ResetPosition() { }
}

public class UIWrapContent : MonoBehaviour
{
    /// <summary>
    /// Empty in this stub, so the children keep their places. NGUI moves the children round to fill
    /// the view as it scrolls.
    /// </summary>
    public void SortBasedOnScrollMovement() { }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200, cellHeight = 200;
    public bool repositionNow;
    void LateUpdate()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
            if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * i++, 0, 0);
    }
}

public class UITextList : MonoBehaviour, IShown
{
    readonly List<string> lines = new List<string>();
    public void Add(string text) => lines.Add(text);
    public void Clear() => lines.Clear();
    string IShown.Shown => "lines=[" + string.Join(" | ", lines) + "]";
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragEnd;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    void OnClick() => onClick?.Invoke(gameObject);
    void OnPress(bool pressed) => onPress?.Invoke(gameObject, pressed);
    void OnDragOver(GameObject dragged) => onDragOver?.Invoke(gameObject);
    void OnDragEnd() => onDragEnd?.Invoke(gameObject);
}

/// <summary>Plays a value from `from` to `to` over `duration`, forward or back.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    int direction;

    public void PlayForward() => Play(1);
    public void PlayReverse() => Play(-1);
    void Play(int dir) { direction = dir; enabled = true; }

    void Update()
    {
        // A tween starts with direction 0, so being enabled alone plays nothing here until
        // PlayForward or PlayReverse is called. NGUI's tweener plays whenever it is enabled.
        if (direction == 0) return;
        factor = Mathf.Clamp01(factor + direction * (duration > 0 ? Time.deltaTime / duration : 1));
        Apply(factor);
        if ((direction > 0 && factor >= 1) || (direction < 0 && factor <= 0))
        {
            direction = 0;
            EventDelegate.Execute(onFinished);
        }
    }
    protected abstract void Apply(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) => transform.localPosition = Vector3.LerpUnclamped(from, to, f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float f) => transform.localScale = Vector3.LerpUnclamped(from, to, f);
}
