/*
 * Drives the engine from text commands. Start registers the three scene builders by name, empties
 * the hold-button handler map, boots the menu and runs one frame. Execute then turns each line
 * into a click, a pointer press, a key, a look, a wait, a screen dump or a quit. Clicks and
 * pointers find their target by walking every root's hierarchy for an active object matching a
 * name or slash path. Clicks and pointer-downs are refused while the current EventSystem is
 * missing or disabled. Screen renders active canvas panels, recorded GUI draws, visible ducks and
 * live effect clones as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part that Unity would do: registers the scene builders, loads "MainMenu", runs the
/// frames and delivers the player's commands; `screen` shows what a player would see.
/// </summary>
public static class Game
{
    public static void Start()
    {
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("WaveMode", GameScene.BuildWaveMode);
        Engine.RegisterScene("InfinityMode", GameScene.BuildInfinityMode);
        // Kit.Pointers is static, so it is emptied here and no handler from an earlier Start
        // outlives it.
        Kit.Pointers.Clear();
        Engine.Boot("MainMenu");
        // Runs the freshly booted scene's first frame before any command is read.
        Engine.Step(Engine.FrameStep);
    }

    /// <summary>Runs one command line; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        // A count of 2 splits off only the command word, so "look 5 -2" gives "look" and "5 -2",
        // and the argument keeps its inner spaces.
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing, but still report whether the game has
        // quit.
        if (parts.Length == 0 || parts[0].StartsWith("#")) return !Engine.QuitRequested;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click":
                Click(arg);
                break;
            case "down":
            case "up":
                Pointer(arg, parts[0] == "down");
                break;
            case "key":
                // The match ignores case, so "key escape" finds KeyCode.Escape.
                if (Enum.TryParse(arg, true, out KeyCode key))
                {
                    Engine.PressKey(key);
                    // A frame is stepped after the press so the game sees the key within that
                    // frame.
                    Engine.Step(Engine.FrameStep);
                }
                else Engine.Log("unknown key: " + arg);
                break;
            case "look":
                string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Invariant culture makes "0.5" parse the same whatever the machine's locale.
                if (d.Length == 2 && float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                    && float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                {
                    Engine.Look(dx, dy);
                    Engine.Step(Engine.FrameStep);
                }
                else Engine.Log("usage: look DX DY");
                break;
            case "wait":
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
                else Engine.Log("usage: wait SECONDS");
                break;
            // Only reads the state and advances no time.
            case "screen":
                Engine.Log(Screen());
                break;
            case "quit":
                Engine.Quit();
                break;
            default:
                Engine.Log("unknown command: " + parts[0] + " (click, down, up, key, look, wait, screen, quit)");
                break;
        }
        return !Engine.QuitRequested;
    }

    /// <summary>An active object by NAME or Parent/NAME.</summary>
    public static GameObject FindActive(string path)
    {
        // The last segment must be the object's own name, and earlier segments must match its
        // parents from the nearest upward. "HudPanel/FireButton" matches a FireButton whose parent
        // is HudPanel, and ancestors above the path are not checked.
        string[] names = path.Split('/');
        GameObject found = null;
        Visit(g =>
        {
            // The first match in walk order wins; later objects are still visited but ignored.
            if (found != null || g.name != names[names.Length - 1] || !g.activeInHierarchy) return;
            Transform t = g.transform;
            for (int i = names.Length - 2; i >= 0; i--)
            {
                t = t.parent;
                if (t == null || t.name != names[i]) return;
            }
            found = g;
        });
        return found;
    }

    static bool InputOn()
    {
        EventSystem events = EventSystem.current;
        if (events != null && events.enabled) return true;
        Engine.Log("(input is off: the click is not taken)");
        return false;
    }

    static void Click(string name)
    {
        GameObject go = FindActive(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null)
        {
            Engine.Log("(no active button " + name + ")");
            return;
        }
        // The button is looked up before input is checked, so a wrong name reports a missing
        // button even with input off.
        if (!InputOn()) return;
        if (!button.interactable || !button.enabled)
        {
            Engine.Log("(" + name + " is not interactable)");
            return;
        }
        // Calls the listeners directly once the button exists, input is on and it is interactable
        // and enabled.
        button.onClick.Invoke();
    }

    static void Pointer(string name, bool down)
    {
        GameObject go = FindActive(name);
        // Only objects registered through Kit.Hold count as hold buttons.
        if (go == null || !Kit.Pointers.TryGetValue(go, out var handlers))
        {
            Engine.Log("(no hold button " + name + ")");
            return;
        }
        // Only the press needs input, so a release is always delivered and a held button can be
        // let go after input turns off.
        if (down && !InputOn()) return;
        (down ? handlers.down : handlers.up)();
    }

    static void Visit(Action<GameObject> visit)
    {
        // Walks a copy of the roots, so visitors that add or remove roots do not change the list
        // being enumerated.
        foreach (GameObject root in new List<GameObject>(Engine.Roots)) Walk(root, visit);
    }

    static void Walk(GameObject g, Action<GameObject> visit)
    {
        // Depth-first, parent before children, in child index order.
        visit(g);
        for (int i = 0; i < g.transform.childCount; i++) Walk(g.transform.GetChild(i).gameObject, visit);
    }

    /// <summary>The scene, the visible panels with their texts and buttons, the crosshair and the ducks in view.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        // Time shows one decimal; the scale shows up to three, so 1 prints "1" and 0.25 prints
        // "0.25".
        s.Append("== ").Append(Engine.ActiveScene).Append(string.Format(CultureInfo.InvariantCulture, " (game time {0:F1} s, time scale {1:0.###})", Time.time, Time.timeScale));
        EventSystem events = EventSystem.current;
        if (events == null || !events.enabled) s.Append(" [input off]");
        s.AppendLine();
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            for (int i = 0; i < canvas.transform.childCount; i++)
            {
                GameObject panel = canvas.transform.GetChild(i).gameObject;
                // Only direct children of the canvas that are themselves active count as panels.
                if (panel.activeSelf) DescribePanel(panel, s);
            }
        }
        foreach (GuiDraw draw in Engine.Draws)
            s.AppendLine("crosshair: " + draw.texture.name + " " + draw.color);
        Camera cam = Camera.main;
        if (cam != null)
        {
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "view: field of view {0:F1}, looking {1}", cam.fieldOfView, cam.transform.forward));
            int shown = 0;
            Visit(g =>
            {
                Duck duck = g.GetComponent<Duck>();
                // At most 12 ducks are listed.
                if (duck == null || !g.activeInHierarchy || shown >= 12) return;
                // Puts the duck in camera space, with z ahead of the camera; anything at or behind
                // the camera plane is skipped next.
                Vector3 local = Quaternion.Inverse(cam.transform.rotation) * (g.transform.position - cam.transform.position);
                if (local.z <= 0) return;
                float yaw = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
                float pitch = Mathf.Atan2(local.y, Mathf.Sqrt(local.x * local.x + local.z * local.z)) * Mathf.Rad2Deg;
                // The vertical limit is half the field of view, and the horizontal one is wider.
                // At 60 the pitch must lie within 30° and the yaw within 54°.
                if (Mathf.Abs(pitch) > cam.fieldOfView / 2 || Mathf.Abs(yaw) > cam.fieldOfView * 0.9f) return;
                shown++;
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "duck {0} ({1}) {2:F1} m: {3:F1}° {4}, {5:F1}° {6}",
                    g.name, duck.IsAlive ? "alive" : "dead", local.magnitude, Mathf.Abs(yaw), yaw >= 0 ? "right" : "left", Mathf.Abs(pitch), pitch >= 0 ? "up" : "down"));
            });
            // Appears only when the camera exists and no duck passed the checks.
            if (shown == 0) s.AppendLine("no duck in view");
        }
        // Effects still showing: the muzzle flash and the ground and water hits.
        List<string> effects = new List<string>();
        foreach (GameObject root in Engine.Roots)
            if (root.activeInHierarchy && root.name.EndsWith("Effect(Clone)")) effects.Add(root.name.Replace("(Clone)", ""));
        if (effects.Count > 0) s.AppendLine("effects: " + string.Join(", ", effects));
        // TrimEnd drops the final line break.
        return s.ToString().TrimEnd();
    }

    static void DescribePanel(GameObject panel, StringBuilder s)
    {
        s.AppendLine("[" + panel.name + "]");
        List<string> buttons = new List<string>();
        Describe(panel, panel, s, buttons);
        if (buttons.Count > 0) s.AppendLine("  buttons: " + string.Join(", ", buttons));
    }

    static void Describe(GameObject g, GameObject panel, StringBuilder s, List<string> buttons)
    {
        // An inactive object hides its whole subtree.
        if (!g.activeSelf) return;
        Button button = g.GetComponent<Button>();
        // The panel's own Button is left out; disabled buttons are marked "(off)".
        if (button != null && g != panel)
            buttons.Add(g.name + (button.interactable ? "" : " (off)"));
        Text text = g.GetComponent<Text>();
        // Empty texts are skipped, and line breaks are flattened so each label stays on one output
        // line.
        if (text != null && text.text != "")
            s.AppendLine("  " + g.name + ": " + text.text.Replace("\n", " "));
        for (int i = 0; i < g.transform.childCount; i++) Describe(g.transform.GetChild(i).gameObject, panel, s, buttons);
    }
}
