// Stand-in for UnityEngine, the engine the game runs on: the members the mods call, no more. GUI
// records what it is asked to draw instead of drawing it, and MonoBehaviour keeps the components
// that the frame loop updates.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})");
    }

    public static class Mathf
    {
        // As the game's IL2CPP build on x86 converts: a value out of the int range gives int.MinValue.
        public static int RoundToInt(float f) => Math.Abs(Math.Round(f)) < 2147483648.0 ? (int)Math.Round(f) : int.MinValue;
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Time
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        public static float realtimeSinceStartup => (float)Clock.Elapsed.TotalSeconds;
    }

    public static class Application
    {
        public static string persistentDataPath = Path.GetFullPath("save");
    }

    public enum KeyCode { None, Backspace, Return, Escape, KeypadEnter }

    public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, ScrollWheel, Repaint, Used }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
        public Vector2 delta;
        public int button;
        public KeyCode keyCode;
        public char character;

        public void Use() => type = EventType.Used;
    }

    public class GUIStyle
    {
        public bool richText;
    }

    public static class GUI
    {
        public static bool enabled = true;
        // What was asked to be drawn, in screen coordinates: "Box (x, y, w, h) text".
        public static readonly List<string> Drawn = new List<string>();
        private static readonly Stack<Vector2> Groups = new Stack<Vector2>();

        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text);
        public static void Box(Rect position, string text, GUIStyle style = null) => Record("Box", position, text);

        // Inside a group, rects and the event's mouse position are relative to the group's corner.
        public static void BeginGroup(Rect position)
        {
            Groups.Push(new Vector2(position.x, position.y));
            MoveMouse(-position.x, -position.y);
        }

        public static void EndGroup()
        {
            Vector2 group = Groups.Pop();
            MoveMouse(group.x, group.y);
        }

        private static void MoveMouse(float x, float y)
        {
            if (Event.current != null)
            {
                Event.current.mousePosition = new Vector2(Event.current.mousePosition.x + x, Event.current.mousePosition.y + y);
            }
        }

        private static void Record(string what, Rect position, string text)
        {
            foreach (Vector2 group in Groups)
            {
                position.x += group.x;
                position.y += group.y;
            }
            Drawn.Add($"{what} {position} {text}");
        }
    }

    public class MonoBehaviour
    {
        // The components that each frame updates.
        public static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();

        public MonoBehaviour()
        {
        }

        public MonoBehaviour(IntPtr pointer)
        {
        }

        // One frame of the player loop: Update on each live component that has one.
        public static void RunFrame()
        {
            foreach (MonoBehaviour component in Live.ToArray())
            {
                component.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(component, null);
            }
        }
    }
}
