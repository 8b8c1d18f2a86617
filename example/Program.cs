// The program's start: builds one screen, then plays the input a person would give it, one command a
// line from stdin. PlayerPrefs are kept in prefs.txt in the working folder between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Returns 2 after printing the screen names when no valid screen is given. Otherwise it builds
    /// the screen at the stage in the second argument (1 when absent), runs each stdin line as a
    /// command and returns 0 once prefs are saved.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length == 0 || !Screens.Names.Contains(args[0]))
        {
            Console.WriteLine("usage: SCREEN [STAGE] < commands   (SCREEN: " + string.Join(", ", Screens.Names) + ")");
            return 2;
        }
        // Prefs are loaded before Screens.Load so Singleton.Awake, which reads PlayerPrefs while
        // the screen is built, sees the values from earlier runs.
        PlayerPrefs.file = "prefs.txt";
        PlayerPrefs.Load();
        // A fixed seed makes each run of the same commands repeatable.
        UnityEngine.Random.InitState(1);
        Screens.Load(args[0], args.Length > 1 ? int.Parse(args[1]) : 1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped and are not echoed.
            if (line.Trim() == string.Empty || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // A failing command prints its message and the loop goes on. The inner exception is
            // preferred because method.Invoke in Call wraps a thrown error in a
            // TargetInvocationException.
            try { Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("Error: " + (e.InnerException ?? e).Message); }
        }
        // As the engine does on quit.
        foreach (GameObject go in Engine.All()) go.SendMessage("OnApplicationQuit");
        // Prefs are written after the quit messages, so anything Singleton.OnApplicationQuit
        // stores through SaveData ends up in prefs.txt.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// Chooses the action from the first word; later words are object paths or numbers. A missing
    /// word throws IndexOutOfRangeException, which Main catches and prints.
    /// </summary>
    public static void Command(string[] c)
    {
        switch (c[0])
        {
            // The seconds are parsed with the invariant culture and passed to Engine.Run.
            case "wait": Engine.Run(F(c[1])); break;
            case "click": Touch(c[1]).SendMessage("OnClick"); break;
            // press sends true to OnPress and release sends false; both refuse hidden objects or
            // disabled colliders through Touch.
            case "press": Touch(c[1]).SendMessage("OnPress", true); break;
            case "release": Touch(c[1]).SendMessage("OnPress", false); break;
            // Example: "drag Deck/Cursor 10 -5" sends OnDrag with the Vector2 (10, -5).
            case "drag": Touch(c[1]).SendMessage("OnDrag", new Vector2(F(c[2]), F(c[3]))); break;
            // Sends enter and then stay with the second object's collider, so handlers of either
            // message react after one command. Both objects must pass Touch.
            case "enter":
                GameObject trigger = Touch(c[1]);
                Collider2D met = Touch(c[2]).GetComponent<Collider2D>();
                trigger.SendMessage("OnTriggerEnter2D", met);
                trigger.SendMessage("OnTriggerStay2D", met);
                break;
            // exit uses Find rather than Touch, so it still works after either object was hidden
            // or had its collider turned off.
            case "exit": Find(c[1]).SendMessage("OnTriggerExit2D", Find(c[2]).GetComponent<Collider2D>()); break;
            case "call": Call(Find(c[1]), c[2], c.Skip(3).ToArray()); break;
            // Prints the object and then its whole subtree, one line per object.
            case "show": Show(Find(c[1]).transform, c[1]); break;
            case "prefs": foreach (string p in PlayerPrefs.Lines()) Console.WriteLine(p); break;
            default: throw new ArgumentException("unknown command " + c[0]);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way under every system locale.
    /// </summary>
    private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Turns a null result from GameObject.Find into an ArgumentException, so a wrong path shows up
    /// as a readable error line.
    /// </summary>
    private static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no object " + path);

    /// <summary>An object input can reach, as NGUI and the physics would: shown, and its collider on when it has one.</summary>
    private static GameObject Touch(string path)
    {
        GameObject go = Find(path);
        Collider2D collider = go.GetComponent<Collider2D>();
        // An active object with no Collider2D passes. An object whose collider exists but is
        // disabled is refused even when it is shown.
        if (!go.activeInHierarchy || collider != null && !collider.enabled) throw new ArgumentException(path + " is hidden or its collider is off");
        return go;
    }

    /// <summary>Calls Component.Method with the arguments, or sets Component.field to the one value given.</summary>
    private static void Call(GameObject go, string member, string[] args)
    {
        // member has the form "Type.name". The type is looked up in the Game assembly, and the
        // true flag makes an unknown type throw instead of returning null.
        string[] names = member.Split('.');
        Component target = go.GetComponent(Type.GetType(names[0] + ", Game", true));
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // A field with that name takes priority over any method. Only args[0] is used and any
        // further arguments are ignored.
        FieldInfo field = target.GetType().GetField(names[1], all);
        if (field != null)
        {
            field.SetValue(target, Arg(args[0], field.FieldType));
            return;
        }
        // Takes the first method with that name and the same number of parameters. When no method
        // matches, First throws InvalidOperationException.
        MethodInfo method = target.GetType().GetMethods(all).First(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
        object[] values = method.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
        object result = method.Invoke(target, values);
        // An IEnumerator result is started as a coroutine on the target, so coroutine methods run
        // over later frames. Any other non-null result is printed.
        if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
        else if (result != null) Console.WriteLine(result);
    }

    /// <summary>
    /// Transform parameters take an object path and floats use the invariant culture. Everything
    /// else goes through Convert.ChangeType, so "3" becomes an int and "true" becomes a bool.
    /// </summary>
    private static object Arg(string s, Type type)
    {
        if (type == typeof(Transform)) return Find(s).transform;
        if (type == typeof(float)) return F(s);
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    private static void Show(Transform t, string path)
    {
        GameObject go = t.gameObject;
        // "on (parent off)" means the object is active itself but sits under an inactive ancestor.
        List<string> parts = new List<string> { path, go.activeInHierarchy ? "on" : go.activeSelf ? "on (parent off)" : "off" };
        if (go.GetComponent<UILabel>() is UILabel label) parts.Add("text=\"" + label.text + "\"");
        if (go.GetComponent<UI2DSprite>() is UI2DSprite sprite) parts.Add("sprite=" + (sprite.sprite2D?.name ?? "none") + (sprite.enabled ? "" : " (hidden)"));
        // The widget colour is printed only when it differs from white.
        if (go.GetComponent<UIWidget>() is UIWidget widget && !widget.color.Equals(Color.white)) parts.Add("color=" + widget.color);
        if (go.GetComponent<Animator>() is Animator animator) parts.Add("anim=" + animator.state);
        parts.Add("pos=" + t.localPosition);
        // Only components whose type comes from the Game assembly get their public fields listed,
        // so engine and NGUI components are left out.
        foreach (Component c in go.GetComponents<Component>().Where(c => c.GetType().Assembly.GetName().Name == "Game"))
            parts.Add(c.GetType().Name + "{" + string.Join(" ", Fields(c)) + "}");
        Console.WriteLine(string.Join("  ", parts));
        // Children are printed in child order, each with its parent's path plus its own name.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }

    /// <summary>
    /// Reads public instance and static fields. Ints, floats, bools, strings and enums print as
    /// name=value, and int sequences such as int[] or List&lt;int&gt; print as name=[a,b]. Nulls
    /// and all other types are skipped.
    /// </summary>
    private static IEnumerable<string> Fields(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
        {
            object v = f.GetValue(f.IsStatic ? null : c);
            if (v is int || v is float || v is bool || v is string || v is Enum) yield return f.Name + "=" + v;
            else if (v is IEnumerable<int> list) yield return f.Name + "=[" + string.Join(",", list) + "]";
        }
    }
}
