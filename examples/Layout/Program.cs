// One small window drawn with SctLayout, once per event; prints what GUI recorded and the values
// the controls returned. The mouse stays where the last click, drag or release put it.
// Usage: dotnet run --project examples/Layout -- EVENT...
// Events: click X Y, drag X Y, release X Y, type TEXT, key backspace|return, wheel N, frame.
using System;
using SCTCommon;
using UnityEngine;

var layout = new SctLayout();
bool clicked = false, check = false;
int tab = 0;
float volume = 0.5f;
string text = "";
var mouse = Vector2.zero;

for (int i = 0; i < args.Length; i++)
{
    string name = args[i];
    int first = i;
    var events = new System.Collections.Generic.List<Event>();
    switch (name)
    {
        case "click":
        case "drag":
        case "release":
            mouse = new Vector2(float.Parse(args[++i]), float.Parse(args[++i]));
            events.Add(new Event { type = name == "click" ? EventType.MouseDown : name == "drag" ? EventType.MouseDrag : EventType.MouseUp });
            break;
        case "type":
            foreach (char c in args[++i])
            {
                events.Add(new Event { type = EventType.KeyDown, character = c });
            }
            break;
        case "key":
            events.Add(new Event { type = EventType.KeyDown, keyCode = args[++i] == "return" ? KeyCode.Return : KeyCode.Backspace });
            break;
        case "wheel":
            events.Add(new Event { type = EventType.ScrollWheel, delta = new Vector2(0f, float.Parse(args[++i])) });
            break;
        case "frame":
            events.Add(new Event { type = EventType.Repaint });
            break;
        default:
            Console.Error.WriteLine("unknown event: " + name);
            return 1;
    }
    foreach (Event e in events)
    {
        e.mousePosition = mouse;
        Event.current = e;
        GUI.Drawn.Clear();
        layout.Begin(new Rect(10f, 10f, 300f, 400f));
        layout.Header("SctLayout", "one small window");
        layout.BeginBox();
        layout.BeginHorizontal();
        clicked = layout.Button("Button", 80f);
        check = layout.Toggle(check, "Toggle", 80f);
        tab = layout.Toolbar(tab, new[] { "A", "B" });
        layout.EndHorizontal();
        layout.EndBox();
        volume = layout.Slider(volume, 0f, 1f);
        text = layout.TextField(text, 12);
        layout.BeginScroll(60f);
        for (int line = 1; line <= 5; line++)
        {
            layout.Label("Line " + line);
        }
        layout.EndScroll();
        layout.End();
    }
    Console.WriteLine($"== {string.Join(" ", args, first, i + 1 - first)}");
    Console.WriteLine(string.Join(Environment.NewLine, GUI.Drawn));
    Console.WriteLine($"button {clicked}, toggle {check}, toolbar {tab}, slider {volume:0.00}, field \"{text}\"");
}
return 0;
