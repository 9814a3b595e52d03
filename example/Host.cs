// The host: what the engine would do around the game's scripts. It registers the scene
// builders, opens "Home", and carries out the typed commands:
//   click NAME        clicks the active Button or Toggle (or sprite button) whose object is NAME
//   type NAME TEXT    enters TEXT in the InputField NAME and ends the edit
//   key NAME          presses a key (Escape is the phone's back button)
//   hit NAME TAG      delivers a contact with an object of that tag to NAME
//   wait SECONDS      runs frames for that long
//   show              prints the open scene, the popups open, the music and each active text
//   peer ...          acts as another player's client on the same stand-in servers (Peer.cs)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Registers the scenes, opens the first one and runs its first frames.</summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("Home");
        Engine.Run(0.1f);
    }

    /// <summary>Carries out one typed command, writing what it has to say to output.</summary>
    public static void Execute(string line, TextWriter output)
    {
        var parts = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string verb = parts[0].ToLowerInvariant();
        string arg = parts.Length > 1 ? parts[1] : null;
        string rest = parts.Length > 2 ? parts[2] : null;
        try { Run(verb, arg, rest, line, output); }
        catch (Exception e) { Engine.Report(e); }
    }

    static void Run(string verb, string arg, string rest, string line, TextWriter output)
    {
        switch (verb)
        {
            case "click" when arg != null: Click(arg, output); break;
            case "type" when arg != null: Type(arg, rest ?? "", output); break;
            case "key" when arg != null: Key(arg, output); break;
            case "hit" when arg != null && rest != null: Hit(arg, rest, output); break;
            case "wait" when arg != null:
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Engine.Run(seconds);
                else output.WriteLine("wait takes seconds, not '" + arg + "'");
                break;
            case "show": Show(output); break;
            case "peer" when arg != null: Peer.Execute(arg, rest ?? "", output); Settle(); break;
            default: output.WriteLine("unknown command: " + line.Trim()); break;
        }
    }

    /// <summary>Runs the frames that let an action take effect (a scene opens, its Start runs).</summary>
    static void Settle() { Engine.Run(0.1f); }

    static List<GameObject> Named(string name)
    {
        return Engine.Objects().Where(g => g.activeInHierarchy && Matches(g.transform, name)).ToList();
    }

    static bool Matches(Transform t, string path)
    {
        var names = path.Split('/');
        for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != names[i]) return false;
        return true;
    }

    /// <summary>The one active object that a name (or path A/B) and a test pick out, or null after saying why.</summary>
    static GameObject One(string name, Func<GameObject, bool> fits, string what, TextWriter output)
    {
        var found = Named(name).Where(fits).ToList();
        if (found.Count == 1) return found[0];
        if (found.Count == 0) output.WriteLine("no " + what + " named " + name);
        else output.WriteLine(name + " is ambiguous: " + string.Join(", ", found.Select(g => g.transform.Path())));
        return null;
    }

    static bool Clickable(GameObject g)
    {
        return g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null
            || g.GetComponent<IPointerClickHandler>() != null || g.GetComponent<Collider2D>() != null;
    }

    static void Click(string name, TextWriter output)
    {
        var g = One(name, Clickable, "button", output);
        if (g == null) return;
        var data = new PointerEventData(EventSystem.current);
        var handler = g.GetComponent<IPointerClickHandler>();
        if (handler != null) handler.OnPointerClick(data);
        else
            foreach (var message in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit" })
                if (g.activeInHierarchy) g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        Settle();
    }

    static void Type(string name, string text, TextWriter output)
    {
        var g = One(name, x => x.GetComponent<InputField>() != null, "input field", output);
        if (g == null) return;
        g.GetComponent<InputField>().Enter(text);
        Settle();
    }

    static void Key(string name, TextWriter output)
    {
        if (!Enum.TryParse<KeyCode>(name, true, out var key)) { output.WriteLine("unknown key: " + name); return; }
        Input.Press(key);
        Engine.Run(0.15f);
    }

    /// <summary>
    /// A contact between NAME and an object of the tag: an active object of that tag that the
    /// game has (such as the player's ship), else one the host makes with what the tag carries.
    /// Both sides get OnTriggerEnter2D, then OnTriggerStay2D, as the physics engine sends them.
    /// </summary>
    static void Hit(string name, string tag, TextWriter output)
    {
        var target = One(name, x => true, "object", output);
        if (target == null) return;
        var other = Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.CompareTag(tag) && g != target)
            ?? Contacts.Make(tag);
        var otherCollider = other.GetComponent<Collider2D>() ?? other.AddComponent<BoxCollider2D>();
        var targetCollider = target.GetComponent<Collider2D>();
        foreach (var message in new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
        {
            if (target.activeInHierarchy) target.SendMessage(message, otherCollider, SendMessageOptions.DontRequireReceiver);
            if (targetCollider != null && other.activeInHierarchy)
                other.SendMessage(message, targetCollider, SendMessageOptions.DontRequireReceiver);
        }
        Settle();
    }

    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
        var active = Engine.Objects().Where(g => g.activeInHierarchy).ToList();
        foreach (var g in active)
            foreach (var c in g.GetComponents<MonoBehaviour>())
                if (IsPopup(c.GetType())) output.WriteLine("popup " + c.GetType().Name);
        foreach (var a in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            if (a.isPlaying && a.clip != null) output.WriteLine((a.loop ? "music " : "sound ") + a.clip.name);
        foreach (var root in active.Where(g => g.transform.parent == null))
            foreach (var t in Walk(root.transform))
            {
                var g = t.gameObject;
                string label = null;
                if (g.GetComponent<InputField>() is InputField field && field.enabled) label = "input " + Label(g) + ": " + field.text;
                else if (g.GetComponent<Text>() is Text text && text.enabled && text.GetComponentInParent<InputField>() == null) label = "text " + Label(g) + ": " + text.text;
                else if (g.GetComponent<TextMesh>() is TextMesh mesh) label = "text " + Label(g) + ": " + mesh.text;
                if (label != null) output.WriteLine(label.Replace("\n", " / "));
                if (g.GetComponent<Button>() is Button b && b.enabled) output.WriteLine("button " + Label(g) + (b.interactable ? "" : " (off)"));
                if (g.GetComponent<Toggle>() is Toggle tg && tg.enabled) output.WriteLine("toggle " + Label(g) + (tg.isOn ? " (on)" : ""));
            }
    }

    static IEnumerable<Transform> Walk(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            foreach (var x in Walk(c)) yield return x;
        }
    }

    static bool IsPopup(Type t)
    {
        for (; t != null; t = t.BaseType)
            if (t.Name == "SingletonPopup`1") return true;
        return false;
    }

    /// <summary>The object's name, or the shortest path A/B that tells it from the other active objects.</summary>
    static string Label(GameObject g)
    {
        string path = g.name;
        var t = g.transform;
        while (Named(path).Count > 1 && t.parent != null)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }
}
