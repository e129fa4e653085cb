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
        public static string inputString { get; private set; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool multiTouchEnabled = true;
        public static bool anyKey { get { return held.Count > 0 || mouseHeld; } }
        public static bool anyKeyDown { get { return pressed.Count > 0 || mouseDown; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return pressed.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return released.Contains(k); }
        public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ParseKey(name)); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static float GetAxis(string axis) { return 0f; }

        /// <summary>KeyCode from a KeyCode name ("Escape", "A") or Unity's key strings ("a", "up", "[+]").</summary>
        public static KeyCode ParseKey(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            switch (name.ToLowerInvariant())
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
                case "[+]": return KeyCode.KeypadPlus;
                case "[-]": return KeyCode.KeypadMinus;
                case "[/]": return KeyCode.KeypadDivide;
                case "[*]": return KeyCode.KeypadMultiply;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            KeyCode k;
            if (Enum.TryParse(name.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void BeginFrame()
        {
            pressed.Clear();
            released.Clear();
            mouseDown = mouseUp = false;
            inputString = "";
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
            inputString = text ?? "";
            Event e = new Event(EventType.KeyDown);
            e.typed = text ?? "";
            e.character = e.typed.Length > 0 ? e.typed[0] : '\0';
            e.screenMouse = new Vector2(mousePos.x, Screen.height - mousePos.y);
            guiEvents.Add(e);
        }

        internal static void ResetAll()
        {
            held.Clear(); pressed.Clear(); released.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            inputString = "";
            guiEvents.Clear();
        }

        internal static bool MouseHeld { get { return mouseHeld; } }
    }
}
