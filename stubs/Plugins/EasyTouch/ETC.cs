// Stand-in for the Easy Touch Controls plug-in: named on-screen buttons (ETCButton) and the
// ETCInput queries by name. A press arrives as the OnPress messages the host sends for a click:
// the button is down from the next frame and up (GetButtonUp) the frame after.
using System.Linq;
using UnityEngine;

public class ETCBase : MonoBehaviour
{
    public bool activated = true;
}

public class ETCButton : ETCBase
{
    public Color normalColor = Color.white;
    public Sprite normalSprite, pressedSprite;
    internal int downAt = int.MaxValue, upAt = int.MaxValue;

    void OnPress(bool pressed)
    {
        if (pressed) { downAt = Time.frameCount + 1; upAt = int.MaxValue; }
        else upAt = Mathf.Max(Time.frameCount + 1, downAt) + 1;
    }
}

public static class ETCInput
{
    static ETCButton Button(string name) => Object.FindObjectsOfType<ETCButton>().FirstOrDefault(b => b.name == name);

    public static ETCBase GetControl(string name) => Button(name);
    public static bool GetControlActivated(string name) => GetControl(name)?.activated ?? false;
    public static void SetControlActivated(string name, bool value) { var c = GetControl(name); if (c != null) c.activated = value; }
    public static bool GetButton(string name)
    {
        var b = Button(name);
        return b != null && Time.frameCount >= b.downAt && Time.frameCount < b.upAt;
    }
    public static bool GetButtonUp(string name) => Button(name)?.upAt == Time.frameCount;
}
