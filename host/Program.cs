/*
 * Drives the game from standard input. Main checks the scene name, registers the game's parts,
 * loads the scene and then passes each line to Command until quit. Command splits a line into
 * words and dispatches to Click, Tap, Drag, Key, Type, Show or a timed wait. Each action sends UI
 * or input events straight to components found by GameObject name at that moment. It then runs
 * engine frames so the effects settle before the next line is read. Failures are printed and
 * returned as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    static readonly string[] scenes = { "FirstScene", "MainMenu", "LevelsMap", "GamePlay", "Casino" };

    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "FirstScene";
        // An unknown scene ends the host at once with exit code 1, before anything is registered
        // or loaded.
        if (Array.IndexOf(scenes, scene) < 0)
        {
            Console.WriteLine("unknown scene " + scene + "; scenes: " + string.Join(", ", scenes));
            Environment.ExitCode = 1;
            return;
        }
        Register();
        Engine.LoadSceneNow(scene);
        Engine.Run(0.5f); // the scene loads its music before the first command
        string line;
        // Reading stops when the engine is quitting, at the end of input, or on quit.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Command(line.Trim()))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // as Unity's event system: an error in a handler is logged and the game goes on
                Debug.LogException(e);
            }
        }
    }

    public static void Register()
    {
        Windows.Register();
        Scenes.Register();
        GamePlayScene.Register();
    }

    /// <summary>
    /// Returns false only for quit; blank, malformed and unknown lines all return true, so reading
    /// goes on. Numbers are parsed with the invariant culture, so wait 0.5 needs a dot in any
    /// locale.
    /// </summary>
    static bool Command(string line)
    {
        // Runs of spaces count as one separator, so text given to type loses any repeated spaces.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        var invariant = CultureInfo.InvariantCulture;
        float x, y;
        switch (words[0])
        {
            case "quit":
                return false;
            case "show":
                Show();
                return true;
            case "wait":
                if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, invariant, out x) && x >= 0)
                {
                    Engine.Run(x);
                    return true;
                }
                break;
            case "click":
                // The optional third word picks the Nth match, counting from 1.
                if (words.Length == 2 || (words.Length == 3 && int.TryParse(words[2], out _)))
                {
                    Click(words[1], words.Length == 3 ? int.Parse(words[2]) : 1);
                    return true;
                }
                break;
            case "tap":
                if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, invariant, out x)
                    && float.TryParse(words[2], NumberStyles.Float, invariant, out y))
                {
                    Tap(x, y);
                    return true;
                }
                break;
            case "drag":
                // The coordinate form is tried first. drag Crate 1.5 -2 targets a world point,
                // while drag Crate Shelf 2 fails the parse on Shelf and becomes the second Crate
                // dropped on Shelf.
                if (words.Length == 4 && float.TryParse(words[2], NumberStyles.Float, invariant, out x)
                    && float.TryParse(words[3], NumberStyles.Float, invariant, out y))
                {
                    Drag(words[1], x, y);
                    return true;
                }
                if (words.Length == 3 || (words.Length == 4 && int.TryParse(words[3], out _)))
                {
                    Drag(words[1], words[2], words.Length == 4 ? int.Parse(words[3]) : 1);
                    return true;
                }
                break;
            case "key":
                if (words.Length == 2)
                {
                    Key(words[1]);
                    return true;
                }
                break;
            case "type":
                // type Name hello world sets the text to hello world, and type Name alone sets an
                // empty string.
                if (words.Length >= 2)
                {
                    Type(words[1], string.Join(" ", words, 2, words.Length - 2));
                    return true;
                }
                break;
        }
        Console.WriteLine("unknown command: " + line
            + " (click NAME [N], tap X Y, drag NAME X Y, drag NAME TARGET [N], key NAME, type NAME TEXT, wait SECONDS, show, quit)");
        return true;
    }

    /// <summary>
    /// Only objects of this name that are Selectable and handle pointer clicks are counted. With n
    /// of 0 or less the counter never matches, so nothing is clicked.
    /// </summary>
    public static bool Click(string name, int n = 1)
    {
        var found = 0;
        foreach (var selectable in UnityEngine.Object.FindObjectsOfType<Selectable>())
        {
            if (selectable.gameObject.name == name && selectable is IPointerClickHandler handler && ++found == n)
            {
                handler.OnPointerClick(new PointerEventData());
                Frames();
                return true;
            }
        }
        Console.WriteLine("no active button or toggle " + name + (n > 1 ? " number " + n : ""));
        return false;
    }

    /// <summary>
    /// X and Y are world coordinates, turned into a screen point through the main camera, with one
    /// frame after each of the two simulated mouse states.
    /// </summary>
    public static bool Tap(float x, float y)
    {
        var camera = Camera.main;
        if (camera == null)
        {
            Console.WriteLine("no camera to tap through");
            return false;
        }
        var screen = camera.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.SimulateMouse(screen, true, true, false);
        Engine.Frame();
        Input.SimulateMouse(screen, false, false, true);
        Engine.Frame();
        return true;
    }

    public static bool Drag(string name, float x, float y)
    {
        var go = Find(name);
        var camera = Camera.main;
        if (go == null || camera == null)
        {
            Console.WriteLine(go == null ? "no active object " + name : "no camera to drag through");
            return false;
        }
        var hovered = new List<GameObject>();
        // A zero-radius circle returns the colliders covering the point, and these become the
        // hovered list at the drop.
        foreach (var collider in Physics2D.OverlapCircleAll(new Vector2(x, y), 0))
        {
            hovered.Add(collider.gameObject);
        }
        DragTo(go, camera.WorldToScreenPoint(new Vector3(x, y, 0)), hovered);
        return true;
    }

    public static bool Drag(string name, string target, int n = 1)
    {
        var go = Find(name, n);
        var to = Find(target);
        var camera = Camera.main;
        if (go == null || to == null || camera == null)
        {
            Console.WriteLine(camera == null ? "no camera to drag through" : "no active object " + (go == null ? name : target));
            return false;
        }
        // The target's position is the drop point, and the target alone is hovered.
        DragTo(go, camera.WorldToScreenPoint(to.transform.position), new List<GameObject> { to });
        return true;
    }

    /// <summary>
    /// Begin, drag and end events go only to handlers on the dragged object itself, one frame
    /// apart. The start event carries the object's own screen position, while drag and end carry
    /// the destination. Camera.main is read again here, relying on the callers' null check.
    /// </summary>
    static void DragTo(GameObject go, Vector3 screen, List<GameObject> hovered)
    {
        var start = new PointerEventData { position = Camera.main.WorldToScreenPoint(go.transform.position) };
        var end = new PointerEventData { position = screen, hovered = hovered };
        foreach (var handler in Own<IBeginDragHandler>(go))
        {
            handler.OnBeginDrag(start);
        }
        Engine.Frame();
        foreach (var handler in Own<IDragHandler>(go))
        {
            handler.OnDrag(end);
        }
        Engine.Frame();
        foreach (var handler in Own<IEndDragHandler>(go))
        {
            handler.OnEndDrag(end);
        }
        Frames();
    }

    // Кадр на само действие и кадр, чтобы созданное им получило Start
    static void Frames()
    {
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// GetComponentsInChildren includes the object's own components, so the filter keeps just
    /// those. T is an interface, hence the cast through object.
    /// </summary>
    static List<T> Own<T>(GameObject go)
    {
        var own = new List<T>();
        foreach (var handler in go.GetComponentsInChildren<T>())
        {
            if (((Component)(object)handler).gameObject == go)
            {
                own.Add(handler);
            }
        }
        return own;
    }

    static GameObject Find(string name, int n = 1)
    {
        foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // n counts down, so the Nth object with this name is returned; n of 0 or less yields
            // null.
            if (transform.gameObject.name == name && --n == 0)
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    // Набор текста в активное поле ввода NAME
    public static bool Type(string name, string text)
    {
        // Only interactable fields count, and the whole text replaces the old one at once.
        foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            if (field.gameObject.name == name && field.interactable)
            {
                field.text = text;
                Frames();
                return true;
            }
        }
        Console.WriteLine("no active input field " + name);
        return false;
    }

    public static bool Key(string keyName)
    {
        KeyCode key;
        // Enum.TryParse also accepts any numeric string, even one naming no key, so integers are
        // rejected separately. Names match case-insensitively.
        if (!Enum.TryParse(keyName, true, out key) || int.TryParse(keyName, out _))
        {
            Console.WriteLine("unknown key " + keyName);
            return false;
        }
        Input.SimulateKeyDown(key);
        Frames();
        return true;
    }

    /// <summary>
    /// Prints and returns the active scene and game time, then windows, enabled non-empty texts,
    /// and buttons or toggles, in that order.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        text.AppendLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
            + string.Format(CultureInfo.InvariantCulture, ", time {0:0.##}", Time.time));
        foreach (var window in UnityEngine.Object.FindObjectsOfType<UIWindow>())
        {
            text.AppendLine("window " + window.gameObject.name);
        }
        foreach (var label in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (label.enabled && !string.IsNullOrEmpty(label.text))
            {
                text.AppendLine("text " + label.gameObject.name + ": " + label.text.Replace("\n", " "));
            }
        }
        foreach (var selectable in UnityEngine.Object.FindObjectsOfType<Selectable>())
        {
            if (selectable is Button || selectable is Toggle)
            {
                var on = selectable is Toggle toggle ? (toggle.isOn ? " on" : " off") : "";
                // Toggles add on or off, and controls whose CanBeClicked is false are marked as
                // unpressable.
                text.AppendLine((selectable is Button ? "button " : "toggle ") + selectable.gameObject.name + on
                    + (selectable.CanBeClicked() ? "" : " (can't be pressed)"));
            }
        }
        Console.Write(text);
        return text.ToString();
    }
}
