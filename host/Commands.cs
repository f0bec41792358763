// The host's typed commands, each standing in for what a player or the Unity host does:
//   click PATH                          a click on that object (uGUI Button/Toggle, and the
//                                       OnPress/OnClick messages NGUI sends to its scripts)
//   call PATH COMPONENT METHOD [ARGS]   a button whose click the scene wires to a script method
//   type PATH TEXT                      typing into UIInput or InputField
//   key KEYCODE                         a key held down for one frame
//   wait SECONDS                        letting the game run
//   show [PATH]                         every active object under PATH with what its UI parts show
//   load SCENE                          opening another scene
//   quit                                closing the program (OnApplicationQuit)
// A PATH is the names from a root object down, joined by '/'; quote it when it holds spaces.
// A last part #N is the Nth child (from 0), for children that share a name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;

public class Commands
{
    public const string DefaultWeb = "http://127.0.0.1:8080/games/";

    /// <summary>Seconds the last command asks the game to run before the next one.</summary>
    public float Wait { get; private set; }
    public bool Quit { get; private set; }

    /// <summary>Points the fixed addresses at <paramref name="web"/> and fills the scene table.</summary>
    public static void Setup(string web)
    {
        // The game's data folders (Application.dataPath...) are under the working folder.
        System.IO.Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        playShareData.IP_web = web;
        playShareData.IP_local = web;
        Scenes.Register();
    }

    public string Execute(string line)
    {
        Wait = 0;
        var words = Split(line);
        if (words.Count == 0) return "";
        try
        {
            switch (words[0])
            {
                case "click": return Click(Target(words, 1));
                case "call": return Call(Target(words, 1), words.Skip(2).ToList());
                case "type": return Type(Target(words, 1), string.Join(" ", words.Skip(2)));
                case "key": Input.Press(Enum.Parse<KeyCode>(words[1], true)); return "";
                case "wait": Wait = float.Parse(words[1], CultureInfo.InvariantCulture); return "";
                case "show": return Show(words.Count > 1 ? Target(words, 1) : null);
                case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]); return "";
                case "quit": Engine.Quit(); Quit = true; return "";
                default: return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            return e.Message + "\n";
        }
    }

    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    static GameObject Target(List<string> words, int index)
    {
        if (words.Count <= index) throw new ArgumentException("a path is missing");
        var g = Find(words[index]);
        if (g == null) throw new ArgumentException("no object " + words[index]);
        return g;
    }

    static GameObject Find(string path)
    {
        int cut = path.LastIndexOf("/#");
        if (cut < 0 || !int.TryParse(path.Substring(cut + 2), out int n)) return Engine.Find(path);
        var parent = Engine.Find(path.Substring(0, cut));
        return parent != null && n >= 0 && n < parent.transform.childCount ? parent.transform.GetChild(n).gameObject : null;
    }

    /// <summary>A part the object has (GetComponent would add a blank one to a placeholder).</summary>
    static T Part<T>(GameObject g) => g.GetComponents<T>().FirstOrDefault();

    static string Inactive(GameObject g) => g.activeInHierarchy ? null : "not active: " + g.name + "\n";

    static string Click(GameObject g)
    {
        if (Inactive(g) is string no) return no;
        var button = Part<Button>(g);
        if (button != null && button.IsInteractable()) button.onClick.Invoke();
        var toggle = Part<Toggle>(g);
        if (toggle != null && toggle.IsInteractable()) toggle.isOn = !toggle.isOn;
        g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return "";
    }

    static string Call(GameObject g, List<string> words)
    {
        if (words.Count < 2) throw new ArgumentException("call PATH COMPONENT METHOD [ARGS]");
        var c = g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == words[0] || x.GetType().FullName == words[0]);
        if (c == null) throw new ArgumentException("no component " + words[0] + " on " + g.name);
        var args = words.Skip(2).ToArray();
        var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == words[1] && x.GetParameters().Length == args.Length);
        if (m == null) throw new ArgumentException("no method " + words[1] + " with " + args.Length + " arguments on " + words[0]);
        var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        try { m.Invoke(c, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        return "";
    }

    static object Convert(string text, System.Type type)
    {
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(GameObject)) return Find(text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static string Type(GameObject g, string text)
    {
        if (Inactive(g) is string no) return no;
        var input = Part<UIInput>(g);
        if (input != null) { input.value = text; return ""; }
        var field = Part<InputField>(g);
        if (field != null) { field.text = text; return ""; }
        return "no input on " + g.name + "\n";
    }

    static string Show(GameObject under)
    {
        var text = new StringBuilder();
        foreach (var g in under != null ? new[] { under } : Engine.Roots()) Show(g, 0, text);
        return text.ToString();
    }

    static void Show(GameObject g, int depth, StringBuilder text)
    {
        if (!g.activeInHierarchy) return;
        text.Append(' ', depth * 2).Append(g.name);
        foreach (var part in g.GetComponents<Component>().OfType<IShown>().Where(p => !(p is Behaviour b) || b.enabled))
            if (part.Shown != null) text.Append("  ").Append(part.Shown);
        text.Append('\n');
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, depth + 1, text);
    }
}
