// Stand-in for iTween: ScaleTo/ScaleFrom scale an object over time, as an iTween component that removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three of iTween's ease types exist here, so Enum.Parse throws for any other name iTween
    /// accepts, such as easeInQuad.
    /// </summary>
    public enum EaseType { easeInOutSine, easeOutExpo, linear }

    public static class Defaults
    {
        public static EaseType easeType = EaseType.easeOutExpo;
    }

    Vector3 from, to;
    float time, delay, elapsed;
    EaseType easeType;
    bool running;
    string oncomplete;
    GameObject oncompleteTarget;

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Vector3 original = target.transform.localScale;
        target.transform.localScale = scale;
        ScaleTo(target, new Hashtable { { "scale", original }, { "time", time } });
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            a[e.Key.ToString().ToLower()] = e.Value;
        }
        // A new scale tween replaces the one the object already runs.
        foreach (var old in target.GetComponents<iTween>())
        {
            old.enabled = false;
            Destroy(old);
        }
        var t = target.AddComponent<iTween>();
        t.to = a["scale"] is Vector3 v ? v : target.transform.localScale;
        t.time = a["time"] != null ? Convert.ToSingle(a["time"]) : 1;
        t.delay = a["delay"] != null ? Convert.ToSingle(a["delay"]) : 0;
        object ease = a["easetype"];
        t.easeType = ease is EaseType et ? et : ease != null ? (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true) : Defaults.easeType;
        t.oncomplete = a["oncomplete"] as string;
        t.oncompleteTarget = a["oncompletetarget"] as GameObject ?? target;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
            {
                return;
            }
            dt = -delay;
        }
        if (!running)
        {
            running = true;
            from = transform.localScale;
        }
        elapsed += dt;
        float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        transform.localScale = f >= 1 ? to : Vector3.LerpUnclamped(from, to, Evaluate(easeType, f));
        if (f < 1)
        {
            return;
        }
        enabled = false;
        Destroy(this);
        if (!string.IsNullOrEmpty(oncomplete) && oncompleteTarget != null)
        {
            oncompleteTarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
        }
    }

    static float Evaluate(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            case EaseType.easeOutExpo: return 1 - Mathf.Pow(2, -10 * t);
            default: return t;
        }
    }
}
