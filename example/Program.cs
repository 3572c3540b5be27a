// The start: plays the engine's part, loads the main menu and runs the typed commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                if (!Command(line)) break;
            } catch (Exception e) {
                Console.WriteLine(line + ": " + e.Message);
            }
        }
    }

    static bool registered;

    // Registers the assets and scenes (once) and loads the main menu.
    public static void Start() {
        Engine.Reset();
        if (!registered) {
            MenuScenes.Register();
            LevelScenes.Register();
            registered = true;
        }
        SceneManager.LoadScene("menutest_pc");
        Frame();
    }

    // Runs one typed command; false after quit.
    public static bool Command(string line) {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0]) {
            case "show": Show(); break;
            case "click": Click(words[1]); break;
            case "press": Press(words[1]); break;
            case "hold":
                Hold(new Vector3(Number(words[1]), Number(words[2]), 0), Number(words[3]));
                break;
            case "touch": Engine.Collide(Named(words[1]), Named(words[2])); Frame(); break;
            case "enter": Engine.Trigger(Named(words[1]), Named(words[2])); Frame(); break;
            case "wait": Run(Number(words[1])); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    // Runs a frame, and one more when it loaded a scene, so the new scene has started.
    static void Frame() {
        string scene = Application.loadedLevelName;
        Engine.RunFrame();
        if (Application.loadedLevelName != scene) Engine.RunFrame();
    }

    static void Run(float seconds) {
        for (int n = (int)Math.Round(seconds / Engine.FrameTime); n > 0; n--) Frame();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Named(string name) {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }

    // Prints the loaded scene, the active buttons, the active texts and the selected object.
    static void Show() {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            Console.WriteLine("button " + b.name + (b.interactable ? "" : " (not interactable)"));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled) Console.WriteLine("text " + (t.name == "Text" ? t.transform.parent.name + "/" : "") + t.name + ": " + t.text);
        GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        Console.WriteLine("selected " + (selected == null ? "none" : selected.name));
    }

    // The pointer enters the object and clicks it, as a mouse would.
    static void Click(string name) {
        GameObject go = Named(name);
        PointerEventData data = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        Frame();
    }

    // Holds mouse button 0 at a screen point: the UI under it gets pointer down, then up.
    static void Hold(Vector3 at, float seconds) {
        PointerEventData data = new PointerEventData(EventSystem.current) { position = at };
        Graphic[] under = Array.FindAll(UnityEngine.Object.FindObjectsOfType<Graphic>(), g => {
            Vector3 d = at - g.transform.position;
            Vector2 half = g.rectTransform.sizeDelta / 2f;
            return Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y;
        });
        Input.SetMouse(true, at);
        foreach (Graphic g in under) ExecuteEvents.Execute(g.gameObject, data, ExecuteEvents.pointerDownHandler);
        Run(seconds);
        Input.SetMouse(false, at);
        foreach (Graphic g in under) if (g) ExecuteEvents.Execute(g.gameObject, data, ExecuteEvents.pointerUpHandler);
        Frame();
    }

    // Holds a key, a named button or (as Axis=value) an axis for one frame, then lets it go.
    static void Press(string name) {
        KeyCode key;
        int eq = name.IndexOf('=');
        if (eq > 0) {
            string axis = name.Substring(0, eq);
            Input.SetAxis(axis, Number(name.Substring(eq + 1)));
            Frame();
            Input.SetAxis(axis, 0);
        } else if (!char.IsDigit(name[0]) && Enum.TryParse(name, out key)) {
            Input.SetKey(key, true);
            Frame();
            Input.SetKey(key, false);
        } else {
            Input.SetButton(name, true);
            Frame();
            Input.SetButton(name, false);
        }
        Frame();
    }
}
