// Stand-in for Unity's engine (immediate-mode GUI, Event, Screen): written for this port from the
// calls the game scripts make. It records what each Repaint pass draws; it is not Unity's engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12
    }

    public sealed class Event
    {
        public static Event current;
        public EventType type;
        public KeyCode keyCode;
        internal Vector2 screenMouse;   // GUI screen pixels, y down
        internal string typed;          // text typed with Engine.Type

        public Event(EventType type) { this.type = type; }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1024 by 640 pixels here, unlike Unity, which reports the current
        /// window or display size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public sealed class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
        internal GUIStyleState Copy() { return (GUIStyleState)MemberwiseClone(); }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        internal RectOffset Copy() { return (RectOffset)MemberwiseClone(); }
    }

    public sealed class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public sealed class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
            onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
            padding = other.padding.Copy();
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
        }
        internal GUIStyle(string name, int padding) : this()
        {
            this.name = name;
            this.padding = new RectOffset(padding, padding, padding / 2, padding / 2);
        }

        public static GUIStyle none { get { return new GUIStyle(); } }

        int EffectiveFontSize { get { return fontSize > 0 ? fontSize : (font != null ? 16 : 13); } }
        public float lineHeight { get { return (float)Math.Round(EffectiveFontSize * 1.2f); } }

        /// <summary>Text size by a fixed-width model: half the font size per narrow character, the
        /// full size for a wide (CJK) one, 1.2 font sizes per line, plus padding.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float fs = EffectiveFontSize, w = 0, lineW = 0;
            int lines = 1;
            string t = content == null ? "" : content.text ?? "";
            foreach (char ch in t)
            {
                if (ch == '\n') { lines++; w = Math.Max(w, lineW); lineW = 0; continue; }
                lineW += ch < 0x2E80 ? fs * 0.5f : fs;
            }
            w = Math.Max(w, lineW);
            float h = lines * lineHeight;
            if (content != null && content.image != null) { w += content.image.width; h = Math.Max(h, content.image.height); }
            return new Vector2((float)Math.Ceiling(w) + padding.horizontal, (float)Math.Ceiling(h) + padding.vertical);
        }
        public override string ToString() { return name; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box = new GUIStyle("box", 4), label = new GUIStyle("label", 2), textField = new GUIStyle("textfield", 3),
                        textArea = new GUIStyle("textarea", 3), button = new GUIStyle("button", 6), window = new GUIStyle("window", 8);

        public GUIStyle GetStyle(string styleName)
        {
            foreach (GUIStyle s in new[] { box, label, textField, textArea, button, window })
                if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return GUIStyle.none;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly GUISkin defaultSkin = new GUISkin { name = "GameSkin" };
        static GUISkin currentSkin;
        public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }
        public static Color color = Color.white, contentColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        struct Clip { public Vector2 offset; public Rect screen; }
        static readonly List<Clip> clips = new List<Clip>();
        static List<Draw> drawing = new List<Draw>();
        static MonoBehaviour owner;
        static bool consumed, focusTaken;
        static Vector2 pressAt = new Vector2(-1, -1);
        static MonoBehaviour focusOwner;
        static Rect focusRect;
        static bool hasFocus;

        // ---- the pass driver ----

        internal static void RunPass(Event e)
        {
            // Passes run only for queued input events and one Repaint; no Layout event comes
            // before them, unlike Unity, which calls OnGUI with a Layout event first.
            Event.current = e;
            consumed = false;
            focusTaken = false;
            if (e.type == EventType.MouseDown) pressAt = e.screenMouse;
            EventType kind = e.type;
            bool repaint = kind == EventType.Repaint;
            if (repaint) drawing = new List<Draw>();
            foreach (MonoBehaviour b in Engine.Behaviours())
            {
                if (!b.started || !b.isActiveAndEnabled || Engine.FindMethod(b.GetType(), "OnGUI") == null) continue;
                matrix = Matrix4x4.identity;
                color = contentColor = Color.white;
                currentSkin = null;
                clips.Clear();
                clips.Add(new Clip { offset = Vector2.zero, screen = new Rect(0, 0, Screen.width, Screen.height) });
                owner = b;
                Engine.Call(b, "OnGUI");
            }
            if (kind == EventType.MouseDown && !focusTaken) hasFocus = false;
            if (repaint) Engine.Draws = drawing;
            owner = null;
            Event.current = null;
        }

        internal static void ResetAll()
        {
            hasFocus = false; focusOwner = null; pressAt = new Vector2(-1, -1);
            drawing = new List<Draw>(); Event.current = null; currentSkin = null; matrix = Matrix4x4.identity;
        }

        // ---- coordinates ----

        static Clip Top { get { return clips.Count > 0 ? clips[clips.Count - 1] : new Clip { screen = new Rect(0, 0, Screen.width, Screen.height) }; } }

        static Rect ToScreen(Rect r)
        {
            Vector2 off = Top.offset;
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + off.x, r.y + off.y, 0));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width + off.x, r.y + r.height + off.y, 0));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        static Rect Intersect(Rect a, Rect b)
        {
            float x0 = Math.Max(a.x, b.x), y0 = Math.Max(a.y, b.y), x1 = Math.Min(a.xMax, b.xMax), y1 = Math.Min(a.yMax, b.yMax);
            return new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
        }

        static bool Hit(Rect screenRect, Vector2 p) { return screenRect.Contains(p) && Top.screen.Contains(p); }

        static void Record(string kind, Rect r, string text, Texture tex, bool password)
        {
            if (Event.current == null || Event.current.type != EventType.Repaint) return;
            Rect s = ToScreen(r);
            Rect vis = Intersect(s, Top.screen);
            if (s.width > 0 && s.height > 0 && (vis.width <= 0 || vis.height <= 0)) return; // clipped away
            drawing.Add(new Draw { Kind = kind, Rect = s, Text = text ?? "", Texture = tex != null ? tex.name : null, Password = password });
        }

        static Texture Bg(GUIStyle s) { return s == null ? null : s.normal.background; }

        // ---- groups and scroll views ----

        public static void BeginGroup(Rect position)
        {
            Rect s = ToScreen(position);
            Clip top = Top;
            clips.Add(new Clip { offset = new Vector2(top.offset.x + position.x, top.offset.y + position.y), screen = Intersect(top.screen, s) });
        }
        public static void EndGroup() { if (clips.Count > 1) clips.RemoveAt(clips.Count - 1); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            float maxX = Math.Max(0, viewRect.width - position.width), maxY = Math.Max(0, viewRect.height - position.height);
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, maxX);
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, maxY);
            Rect s = ToScreen(position);
            Clip top = Top;
            clips.Add(new Clip
            {
                offset = new Vector2(top.offset.x + position.x - scrollPosition.x - viewRect.x, top.offset.y + position.y - scrollPosition.y - viewRect.y),
                screen = Intersect(top.screen, s)
            });
            return scrollPosition;
        }
        public static void EndScrollView() { EndGroup(); }

        // ---- plain draws ----

        public static void Label(Rect r, string text) { Label(r, new GUIContent(text), skin.label); }
        public static void Label(Rect r, Texture image) { Label(r, new GUIContent(image), skin.label); }
        public static void Label(Rect r, GUIContent content) { Label(r, content, skin.label); }
        public static void Label(Rect r, string text, GUIStyle style) { Label(r, new GUIContent(text), style); }
        public static void Label(Rect r, GUIContent content, GUIStyle style) { Record("Label", r, content.text, content.image ?? Bg(style), false); }

        public static void Box(Rect r, GUIContent content) { Record("Box", r, content.text, content.image ?? Bg(skin.box), false); }

        public static void DrawTexture(Rect r, Texture image) { DrawTexture(r, image, ScaleMode.StretchToFill); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode)
        {
            if (image == null) { if (Event.current != null && Event.current.type == EventType.Repaint) Debug.LogError("Texture is null"); return; }
            // scaleMode is ignored and the recorded rect is always r as given, unlike Unity, which
            // fits the image inside r according to scaleMode.
            Record("DrawTexture", r, "", image, false);
        }

        // ---- buttons ----

        public static bool Button(Rect r, string text) { return DoButton(r, new GUIContent(text), skin.button, false); }
        public static bool Button(Rect r, string text, GUIStyle style) { return DoButton(r, new GUIContent(text), style, false); }

        public static bool RepeatButton(Rect r, string text) { return DoButton(r, new GUIContent(text), skin.button, true); }
        public static bool RepeatButton(Rect r, string text, GUIStyle style) { return DoButton(r, new GUIContent(text), style, true); }

        // A Button fires in the MouseUp pass when both the press and the release lie in it; a
        // RepeatButton when pressed and, in the Repaint pass, while the mouse is held in it. The
        // first control (in call order) that takes a press or a release has it for that pass.
        static bool DoButton(Rect r, GUIContent content, GUIStyle style, bool repeat)
        {
            Event e = Event.current;
            Record(repeat ? "RepeatButton" : "Button", r, content.text, content.image ?? Bg(style), false);
            if (e == null) return false;
            Rect s = ToScreen(r);
            switch (e.type)
            {
                case EventType.MouseDown:
                    if (!consumed && Hit(s, e.screenMouse)) { consumed = true; return repeat; }
                    return false;
                case EventType.MouseUp:
                    if (!consumed && Hit(s, e.screenMouse) && Hit(s, pressAt))
                    {
                        consumed = true;
                        return !repeat;
                    }
                    return false;
                case EventType.Repaint:
                    return repeat && Input.MouseHeld && Hit(s, e.screenMouse) && Hit(s, pressAt);
            }
            return false;
        }

        // ---- text fields ----

        public static string TextField(Rect r, string text, int maxLength) { return DoText("TextField", r, text, maxLength, false); }
        /// <summary>
        /// maskChar is ignored here; the draw is only flagged Password, and Draw.ToString masks it
        /// with '*', unlike Unity, which draws the given maskChar.
        /// </summary>
        public static string PasswordField(Rect r, string password, char maskChar, int maxLength) { return DoText("PasswordField", r, password, maxLength, true); }
        public static string TextArea(Rect r, string text, int maxLength) { return DoText("TextArea", r, text, maxLength, false); }

        // A press in a field focuses it (a press elsewhere drops the focus); text typed with
        // Engine.Type goes into the focused field, cut to maxLength (0 or less: no limit), and
        // Backspace takes off the last character. A field is known by its script and screen rect.
        static string DoText(string kind, Rect r, string text, int maxLength, bool password)
        {
            if (text == null) { Debug.LogError("TextField: text is null"); text = ""; }
            Event e = Event.current;
            Rect s = ToScreen(r);
            if (e != null)
            {
                bool focused = hasFocus && ReferenceEquals(focusOwner, owner) && focusRect == s;
                if (e.type == EventType.MouseDown && !consumed && Hit(s, e.screenMouse))
                {
                    consumed = true; focusTaken = true; hasFocus = true; focusOwner = owner; focusRect = s;
                }
                else if (e.type == EventType.KeyDown && focused)
                {
                    if (!string.IsNullOrEmpty(e.typed))
                    {
                        text += kind == "TextArea" ? e.typed : e.typed.Replace("\n", "").Replace("\r", "");
                        if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
                    }
                    else if (e.keyCode == KeyCode.Backspace && text.Length > 0)
                        text = text.Substring(0, text.Length - 1);
                }
            }
            Record(kind, r, text, null, password);
            return text;
        }

        // ---- windows ----

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("Window", clientRect, text, Bg(skin.window), false);
            int level = clips.Count;
            BeginGroup(clientRect);
            // The window function is called at once and clientRect comes back unchanged, so a
            // window never moves, unlike Unity, where dragging a window changes the returned rect.
            try { func(id); }
            finally { while (clips.Count > level) EndGroup(); }
            return clientRect;
        }
    }
}
