// Stand-in for Unity's engine (Input): keyboard and mouse state fed by the Engine driver's
// Click/Key/Type steps. It is not Unity's engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        static Vector3 mousePos = new Vector3(0, 0, 0);
        internal static readonly List<Event> guiEvents = new List<Event>();

        public static Vector3 mousePosition { get { return mousePos; } }
        /// <summary>
        /// Always 0 and an empty array in this stub, so touch input never arrives; Unity reports
        /// the current touches.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return released.Contains(k); }
        public static bool GetKeyDown(string name) { return pressed.Contains(ParseKey(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ParseKey(name)); }
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always read false, unlike Unity, which
        /// reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        /// <summary>KeyCode from a KeyCode name in any case ("Escape", "a").</summary>
        internal static KeyCode ParseKey(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            KeyCode k;
            if (Enum.TryParse(name.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void BeginFrame()
        {
            pressed.Clear();
            released.Clear();
            mouseDown = mouseUp = false;
            guiEvents.Clear();
        }

        internal static void MouseStep(bool down, float x, float y)
        {
            mousePos = new Vector3(x, Screen.height - y, 0);
            if (down) { mouseHeld = true; mouseDown = true; }
            else { mouseHeld = false; mouseUp = true; }
            Event e = new Event(down ? EventType.MouseDown : EventType.MouseUp);
            e.screenMouse = new Vector2(x, y);
            guiEvents.Add(e);
        }

        internal static void KeyStep(KeyCode k, bool down)
        {
            if (down)
            {
                if (held.Add(k)) pressed.Add(k);
                Event e = new Event(EventType.KeyDown);
                e.keyCode = k;
                e.screenMouse = new Vector2(mousePos.x, Screen.height - mousePos.y);
                guiEvents.Add(e);
            }
            else if (held.Remove(k)) released.Add(k);
        }

        internal static void TypeStep(string text)
        {
            Event e = new Event(EventType.KeyDown);
            e.typed = text ?? "";
            e.screenMouse = new Vector2(mousePos.x, Screen.height - mousePos.y);
            guiEvents.Add(e);
        }

        internal static void ResetAll()
        {
            held.Clear(); pressed.Clear(); released.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            guiEvents.Clear();
        }

        internal static bool MouseHeld { get { return mouseHeld; } }
    }
}
