// The start's commands: what Unity and the player do, one command at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each frame the host runs advances the game by this fixed step, so 60 frames are one second
    /// of game time.
    /// </summary>
    public const float Frame = 1f / 60;

    /// <summary>
    /// Points saves and preferences at the folder and opens the main menu.
    /// </summary>
    public static void Open(string saves)
    {
        // The full path is taken now, so a relative folder such as "saves" is fixed against the
        // current directory.
        Application.persistentDataPath = Path.GetFullPath(saves);
        // Input starts with no touch and no held mouse, so the first frames see no stray input.
        Input.touches = new Touch[0];
        Input.mouseHeld = false;
        // The scene builders must be registered before LoadScene can find "MainMenu".
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // The first frame loads the scene, the second starts it.
        Frames(2);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.RunFrame(Frame);
    }

    /// <summary>
    /// Carries out one command and answers what it shows, or why it could not be done.
    /// </summary>
    public static string Run(string line)
    {
        // Empty words are dropped, so runs of spaces act as one; a blank line answers "".
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        // A missing word, a bad number or a missing object becomes a "cannot" answer rather than
        // ending the session.
        try
        {
            switch (w[0])
            {
                case "frames":
                    Frames(int.Parse(w[1]));
                    return "";
                case "click":
                    return Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
                case "text":
                    // The rest of the line becomes the text, rejoined with single spaces.
                    Find(w[1]).GetComponent<Text>().text = Rest(w, 2);
                    return "";
                case "tap":
                    Find(w[1]).GetComponent<Encounter>().Tap();
                    return "";
                case "touch":
                case "untouch":
                    // Both sides get the message, each with a Collision2D built from the other
                    // object.
                    string message = w[0] == "touch" ? "OnCollisionEnter2D" : "OnCollisionExit2D";
                    GameObject a = Find(w[1]), b = Find(w[2]);
                    a.SendMessage(message, new Collision2D(b));
                    b.SendMessage(message, new Collision2D(a));
                    return "";
                case "swipe":
                    return Touch(TouchPhase.Moved, float.Parse(w[1]));
                case "release":
                    return Touch(TouchPhase.Ended, 0);
                case "drag":
                    Input.mouseHeld = true;
                    // The mouse is held at the given x and the object's own y for exactly one
                    // frame.
                    Input.mousePosition = new Vector3(float.Parse(w[2]), Find(w[1]).transform.position.y, 0);
                    Engine.RunFrame(Frame);
                    Input.mouseHeld = false;
                    return "";
                case "spawn":
                    // Answers the spawned copy's name, so later commands can address it.
                    return Find("GameManager").GetComponent<GameManager>().GetBiome().Spawn(Prefab(w[1]), int.Parse(w[2])).name;
                case "tooltip":
                    Find(w[1]).GetComponent<Encounter>().SpawnToolTip(Prefab("ToolTip"), Rest(w, 2));
                    return "";
                case "show":
                    return Show();
                case "inspect":
                    return Inspect(Find(w[1]));
            }
            return "unknown command: " + w[0];
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            return "cannot: " + line.Trim() + " (" + e.GetBaseException().Message + ")";
        }
    }

    private static string Rest(string[] w, int from)
    {
        return string.Join(" ", w.Skip(from));
    }

    private static GameObject Find(string name)
    {
        // Only active objects are found, so inactive prefabs and hidden panels cannot be
        // addressed.
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    private static GameObject Prefab(string name)
    {
        // The table is filled when Level is built; before that, prefab names fail here.
        return Scenes.prefabs.TryGetValue(name, out GameObject p) ? p : throw new ArgumentException("no prefab " + name);
    }

    // A button: a public void method of one of the object's scripts, with an int or string
    // argument.
    private static string Click(GameObject go, string method, string arg)
    {
        // Scripts are tried in component order, and the first with a matching method wins.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            // A match needs the name, a void return and zero parameters with no argument or one
            // with an argument.
            MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.ReturnType == typeof(void) && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null)
                continue;
            // The argument goes in as an int only when it parses and the parameter is int, e.g.
            // "7" for an int parameter; otherwise the string is passed.
            object[] args = arg == null ? null : new object[] { int.TryParse(arg, out int n) && m.GetParameters()[0].ParameterType == typeof(int) ? n : arg };
            m.Invoke(mb, args);
            return "";
        }
        throw new ArgumentException("no button " + method + " on " + go.name);
    }

    // One frame of one touch.
    private static string Touch(TouchPhase phase, float dy)
    {
        // The touch sits at (540, 960) and is cleared after its one frame, so it does not repeat.
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(540, 960), deltaPosition = new Vector2(0, dy) } };
        Engine.RunFrame(Frame);
        Input.touches = new Touch[0];
        return "";
    }

    private static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Text text = t.GetComponent<Text>();
            // Each line is the name and world position, plus the quoted text when the object has
            // non-empty Text.
            sb.AppendLine(t.name + " " + t.position + (text != null && text.text.Length > 0 ? " \"" + text.text + "\"" : ""));
        }
        // TrimEnd drops the last newline; with nothing found the answer is empty and Program
        // prints nothing.
        return sb.ToString().TrimEnd();
    }

    private static string Inspect(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            sb.AppendLine(c.GetType().Name);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object v = f.GetValue(c);
                // Arrays are shown by length, Unity objects by name or "null" when missing, other
                // values by ToString.
                string shown = v is Array array ? "[" + array.Length + "]" : v is UnityEngine.Object o ? (o ? o.name : "null") : v?.ToString();
                sb.AppendLine("  " + f.Name + " = " + shown);
            }
        }
        return sb.ToString().TrimEnd();
    }
}
