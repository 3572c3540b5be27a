// Small helpers the scene and prefab builders share.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build {
    static List<KeyValuePair<GameObject, bool>> roots;

    // Registers a scene builder. Roots made while it runs stay inactive until it is done, so that
    // fields are set before Awake/OnEnable, as when the engine reads a scene file.
    public static void Scene(string name, Action build) {
        Engine.RegisterScene(name, () => {
            roots = new List<KeyValuePair<GameObject, bool>>();
            try { build(); } finally {
                List<KeyValuePair<GameObject, bool>> made = roots;
                roots = null;
                foreach (KeyValuePair<GameObject, bool> r in made) if (r.Value && r.Key != null) r.Key.SetActive(true);
            }
        });
    }

    // A GameObject with the given name, parent, tag and layer.
    public static GameObject Obj(string name, GameObject parent = null, string tag = null, int layer = 0, bool active = true) {
        GameObject go = new GameObject(name);
        if (parent == null && roots != null) {
            go.SetActive(false);
            roots.Add(new KeyValuePair<GameObject, bool>(go, active));
        } else if (!active) {
            go.SetActive(false);
        }
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    // A prefab: an asset outside any scene; its children are made with Obj(name, prefab).
    public static GameObject Prefab(string name) {
        return Engine.NewAsset(name);
    }

    // Adds a component and sets its fields (public or private) from name/value pairs.
    public static T Add<T>(GameObject go, params object[] fields) where T : Component {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        for (int i = 0; i + 1 < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    // Sets a field or property by name, also a private one of a base class.
    public static void Set(object target, string name, object value) {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        for (Type t = target.GetType(); t != null; t = t.BaseType) {
            FieldInfo f = t.GetField(name, all);
            if (f != null) { f.SetValue(target, value); return; }
            PropertyInfo p = t.GetProperty(name, all);
            if (p != null && p.CanWrite) { p.SetValue(target, value, null); return; }
        }
        throw new MissingMemberException(target.GetType().Name, name);
    }

    // A UI text object.
    public static Text Text(string name, GameObject parent, string text = "") {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A UI text showing the English text of a key (LocalizedText).
    public static Text Say(string name, GameObject parent, string key) {
        Text t = Text(name, parent);
        t.gameObject.AddComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = key;
        return t;
    }

    // A button whose onClick calls the handler; with a label, it gets a child "Text".
    public static Button Button(string name, GameObject parent, UnityAction onClick = null, string label = null) {
        Button b = Obj(name, parent).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Text("Text", b.gameObject, label);
        return b;
    }

    // A button with a child "Text" showing the text of the key.
    public static Button Labeled(string name, GameObject parent, UnityAction onClick, string key) {
        Button b = Button(name, parent, onClick);
        Say("Text", b.gameObject, key);
        return b;
    }

    // A button that is off while its timer runs.
    public static Button TimerButton(string name, GameObject parent, UnityAction onClick, Timer timer) {
        Button b = Button(name, parent, onClick);
        Add<global::TimerButton>(b.gameObject, "timerId", timer.Id);
        return b;
    }

    // A text counting down the timer, with the ready text when it has run out.
    public static void Countdown(string name, GameObject parent, Timer timer, string formatKey = "ui.timer.countdown", string readyKey = "ui.timer.ready") {
        Add<TimerCountdown>(Text(name, parent).gameObject, "timerId", timer.Id, "timeformatLocalizedKey", formatKey,
            "useZeroTimeFormat", true, "zeroTimeFormatLocalizedKey", readyKey);
    }

    // A dialog: an inactive panel that a button or the code opens.
    public static GameObject Dialog(string name, GameObject parent) {
        return Obj(name, parent, null, 0, false);
    }
}
