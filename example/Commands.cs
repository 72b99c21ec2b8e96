// The host's commands: the player's clicks, typing, touches, keys and waits, and what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Run turns one text line into a verb, a name and a rest, then acts through Host and Input. Show
/// walks the root objects to print what is on screen. Main prints the message of any
/// ArgumentException, such as the one Need raises when a name matches nothing.
/// </summary>
public static class Commands
{
    /// <summary>Starts the game: registers the scenes and loads "Loading", or the scene that GAME_SCENE names (Pay, Benchmark03).</summary>
    public static void Start()
    {
        // The host and the saved preferences are reset before the scenes are registered, and
        // registration comes before the load is queued so that the scene name has a builder. With
        // GAME_SCENE unset the game opens on "Loading", and the short wait lets frames pass before
        // Main's first Show.
        Host.Reset();
        PlayerPrefs.Reload();
        SceneBuilders.Register();
        Host.Run(() => SceneManager.LoadScene(Settings.Get("GAME_SCENE", "Loading")));
        Host.Wait(0.1f);
    }

    /// <summary>Runs one command line, writing what show prints to output; false after quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        line = line.Trim();
        // Blank lines and lines starting with # return true, so a script can hold comments without
        // ending the loop.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words[0];
        string all = words.Length > 1 ? words[1].Trim() : "";
        // type NAME TEXT and drag NAME NAME split at the first space; set NAME VALUE at the last; the others take the whole line.
        int cut = verb == "set" ? all.LastIndexOf(' ') : verb == "type" || verb == "drag" ? all.IndexOf(' ') : -1;
        // For example, "type Email a b" gives arg "Email" and rest "a b". "set Scrollbar
        // Horizontal 0.5" cuts at the last space and gives arg "Scrollbar Horizontal" and rest
        // "0.5", so set can name an object with spaces and still take a value.
        string arg = cut < 0 ? all : all.Substring(0, cut);
        string rest = cut < 0 ? "" : all.Substring(cut + 1);
        switch (verb)
        {
            // In an SDK sample's menu, the field and the button are reached by their labels.
            case "click":
                if (Sample(arg)) MenuBase.Pressed.Add(arg);
                else Host.Run(() => ExecuteEvents.Click(Need(arg)));
                Host.Step(); break;
            case "type":
                if (Sample(arg)) MenuBase.Fields[arg] = rest;
                else Host.Run(() => Need(arg).GetComponent<InputField>().text = rest);
                Host.Step(); break;
            case "tap": Tap(Need(arg).transform.position); break;
            case "drag": Drag(Need(arg).transform.position, Need(rest).transform.position); break;
            case "key":
                // Key names are lowercased, and press and release sit in separate frames, so a
                // frame sees the key held before it is let go.
                Input.Press(arg.ToLower()); Host.Step();
                Input.Release(arg.ToLower()); Host.Step(); break;
            // Numbers parse with the invariant culture, so "0.5" means a half on any machine. Text
            // that is not a number throws a FormatException, which Main logs instead of printing
            // as a message.
            case "set": Slide(Need(arg).GetComponent<Scrollbar>(), float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": output.Write(Show()); break;
            case "pause": Host.Broadcast("OnApplicationPause", true); Host.Step(); break;
            case "resume": Host.Broadcast("OnApplicationPause", false); Host.Step(); break;
            // quit returns with no frame step, and false makes Main stop reading lines.
            case "quit": Host.Broadcast("OnApplicationQuit"); return false;
            default: output.WriteLine("unknown command: " + verb); break;
        }
        return true;
    }

    /// <summary>
    /// The sample path applies only when no active object carries the label and some MenuBase
    /// exists, so a real object of that name wins over a menu label.
    /// </summary>
    static bool Sample(string label) { return GameObject.Find(label) == null && UnityEngine.Object.FindObjectOfType<MenuBase>() != null; }

    static GameObject Need(string name)
    {
        // NAME#N: the Nth active object of that name, where clones share it.
        string[] nth = name.Split('#');
        // "Item#2" picks the second Transform named Item among those FindObjectsOfType returns.
        // "#0" or a count past the end leaves null and so throws below. A name with two # signs
        // splits into three parts and is looked up whole with GameObject.Find.
        GameObject g = nth.Length == 2
            ? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == nth[0]).Select(t => t.gameObject).ElementAtOrDefault(int.Parse(nth[1]) - 1)
            : GameObject.Find(name);
        if (g == null) throw new ArgumentException("no active object named " + name);
        return g;
    }

    /// <summary>Drags a scrollbar to a value over a few frames, then lets go.</summary>
    static void Slide(Scrollbar bar, float to)
    {
        // The mouse stays pressed across eight equal steps of the bar's value and is released only
        // afterwards. When i is 8 the formula gives the target value itself.
        float from = bar.value;
        Input.Press("mouse0"); Host.Step();
        for (int i = 1; i <= 8; i++) { Host.Run(() => bar.value = from + (to - from) * i / 8f); Host.Step(); }
        Input.Release("mouse0"); Host.Step();
    }

    static void Tap(Vector2 at)
    {
        // Mouse and touch state are both set, so code reading either input sees the same tap,
        // begun and ended in separate frames.
        Input.mousePosition = at;
        Input.Touch(at, TouchPhase.Began); Input.Press("mouse0"); Host.Step();
        Input.Touch(at, TouchPhase.Ended); Input.Release("mouse0"); Host.Step();
    }

    static void Drag(Vector2 from, Vector2 to)
    {
        Input.mousePosition = from;
        Input.Touch(from, TouchPhase.Began); Input.Press("mouse0"); Host.Step();
        for (int i = 1; i <= 8; i++)
        {
            // From (0,0) to (80,40), i = 1 gives (10,5) and i = 8 gives (80,40). With its begin
            // and end frames, a drag takes ten steps.
            Vector2 p = Vector2.Lerp(from, to, i / 8f);
            Input.mousePosition = p;
            Input.Touch(p, TouchPhase.Moved); Host.Step();
        }
        Input.Touch(to, TouchPhase.Ended); Input.Release("mouse0"); Host.Step();
    }

    /// <summary>The scene and what a player would see: active texts, fields and buttons.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        // The scene name comes first, then the visible lines, then one line holding every button
        // found, then whatever the scene's ShowExtra adds, such as the board.
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);

        var buttons = new List<string>();
        // Only objects without a parent start a walk, and Describe reaches their children, so each
        // object is printed within its root's hierarchy.
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToList())
            Describe(root, sb, buttons);
        if (buttons.Count > 0) sb.AppendLine("  buttons: " + string.Join(", ", buttons));
        if (SceneBuilders.ShowExtra != null) sb.Append(SceneBuilders.ShowExtra());
        return sb.ToString();
    }

    static void Describe(GameObject g, StringBuilder sb, List<string> buttons)
    {
        if (!g.activeInHierarchy) return;
        var anim = g.GetComponent<Animator>();
        // An Animator with a "Close" clip marks a window as SceneKit.Window makes one.
        // DisabledBackground is made the same way and is left out.
        if (anim != null && anim.clips.ContainsKey("Close") && g.name != "DisabledBackground") sb.AppendLine("  window " + g.name);
        var text = g.GetComponent<Text>();
        // Disabled or empty Text is skipped, and newlines become spaces so each entry stays on one
        // line.
        if (text != null && text.enabled && text.text != "") sb.AppendLine("  " + g.name + ": " + text.text.Replace("\n", " "));
        var tmp = g.GetComponent<TMPro.TMP_Text>();
        if (tmp != null && tmp.text != "") sb.AppendLine("  " + g.name + ": " + tmp.text.Replace("\n", " "));
        var mesh = g.GetComponent<TextMesh>();
        if (mesh != null) sb.AppendLine("  " + g.name + ": " + mesh.text);
        var ratio = g.GetComponent<LetterboxCamera.ForceCameraRatio>();
        if (ratio != null && ratio.enabled) sb.AppendLine("  " + g.name + ": letterboxed");
        var field = g.GetComponent<InputField>();
        if (field != null) sb.AppendLine("  " + g.name + ": [" + field.text + "]");
        var image = g.GetComponent<Image>();
        // Only avatar-tagged images, emoji and scratch-day images print their sprite's name; other
        // images are left out.
        if (image != null && image.sprite != null && (g.CompareTag("Avatar") || g.CompareTag("OtherAvatar") || g.name.EndsWith("Emoji") || g.GetComponent<RunLuckyScratchProgress>() != null))
            sb.AppendLine("  " + g.name + ": " + image.sprite.name);
        var raw = g.GetComponent<RawImage>();
        if (raw != null && raw.texture != null) sb.AppendLine("  " + g.name + ": " + raw.texture.name);
        var toggle = g.GetComponent<UserSettingsManager>();
        // A settings toggle reads on or off from its Animator's "On" flag.
        if (toggle != null && toggle.mytoggle != null) sb.AppendLine("  " + g.name + ": " + (toggle.mytoggle.GetComponent<Animator>().GetBool("On") ? "on" : "off"));
        var scrollbar = g.GetComponent<Scrollbar>();
        if (scrollbar != null) sb.AppendLine("  " + g.name + ": " + scrollbar.value.ToString("0.00", CultureInfo.InvariantCulture));
        var button = g.GetComponent<Button>();
        // A button shows "(disabled)" when it is not interactable or its component is turned off.
        if (button != null) buttons.Add(g.name + (button.interactable && button.enabled ? "" : " (disabled)"));
        foreach (Transform c in g.transform) Describe(c.gameObject, sb, buttons);
    }
}
