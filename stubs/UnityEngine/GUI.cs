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
        public char character;
        public int button;
        public int clickCount = 1;
        internal Vector2 screenMouse;   // GUI screen pixels, y down
        internal string typed;          // text typed with Engine.Type

        public Event() { }
        public Event(EventType type) { this.type = type; }
        /// <summary>The mouse in the current GUI space (GUI.matrix and groups undone).</summary>
        public Vector2 mousePosition { get { return GUI.ToLocal(screenMouse); } set { screenMouse = value; } }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public void Use() { type = EventType.Used; }
    }

    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static bool fullScreen;
        public static bool showCursor = true;
        public static bool lockCursor;
        public static float dpi { get { return 96f; } }
        public static void SetResolution(int w, int h, bool full) { }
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
        public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public sealed class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText = true;
        public bool stretchWidth = true, stretchHeight;
        public TextClipping clipping;
        public ImagePosition imagePosition;
        public Vector2 contentOffset;
        public float fixedWidth, fixedHeight;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
            onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
            border = other.border.Copy(); margin = other.margin.Copy(); padding = other.padding.Copy(); overflow = other.overflow.Copy();
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
            clipping = other.clipping; imagePosition = other.imagePosition; contentOffset = other.contentOffset;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }
        internal GUIStyle(string name, int padding) : this()
        {
            this.name = name;
            this.padding = new RectOffset(padding, padding, padding / 2, padding / 2);
        }

        public static GUIStyle none { get { return new GUIStyle(); } }
        public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }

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
        public float CalcHeight(GUIContent content, float width)
        {
            Vector2 s = CalcSize(content);
            float inner = Math.Max(1, width - padding.horizontal), textW = s.x - padding.horizontal;
            int lines = wordWrap ? Math.Max(1, (int)Math.Ceiling(textW / inner)) : 1;
            return Math.Max(s.y, lines * lineHeight + padding.vertical);
        }
        public override string ToString() { return name; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle box = new GUIStyle("box", 4), label = new GUIStyle("label", 2), textField = new GUIStyle("textfield", 3),
                        textArea = new GUIStyle("textarea", 3), button = new GUIStyle("button", 6), toggle = new GUIStyle("toggle", 2),
                        window = new GUIStyle("window", 8), horizontalScrollbar = new GUIStyle("horizontalscrollbar", 0),
                        verticalScrollbar = new GUIStyle("verticalscrollbar", 0), scrollView = new GUIStyle("scrollview", 0),
                        horizontalSlider = new GUIStyle("horizontalslider", 0), verticalSlider = new GUIStyle("verticalslider", 0);
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUISkin() { label.wordWrap = true; button.alignment = TextAnchor.MiddleCenter; box.alignment = TextAnchor.UpperCenter; }

        public GUIStyle FindStyle(string styleName)
        {
            if (styleName == null) return null;
            foreach (GUIStyle s in new[] { box, label, textField, textArea, button, toggle, window, horizontalScrollbar, verticalScrollbar, scrollView, horizontalSlider, verticalSlider })
                if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            foreach (GUIStyle s in customStyles)
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s != null) return s;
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
        public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
        public static bool enabled = true;
        public static bool changed;
        public static int depth;
        public static string tooltip = "";
        static Matrix4x4 guiMatrix = Matrix4x4.identity;
        public static Matrix4x4 matrix { get { return guiMatrix; } set { guiMatrix = value; } }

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
                guiMatrix = Matrix4x4.identity;
                color = contentColor = backgroundColor = Color.white;
                enabled = true;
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
            drawing = new List<Draw>(); Event.current = null; currentSkin = null; guiMatrix = Matrix4x4.identity;
        }

        // ---- coordinates ----

        static Clip Top { get { return clips.Count > 0 ? clips[clips.Count - 1] : new Clip { screen = new Rect(0, 0, Screen.width, Screen.height) }; } }

        static Rect ToScreen(Rect r)
        {
            Vector2 off = Top.offset;
            Vector3 a = guiMatrix.MultiplyPoint3x4(new Vector3(r.x + off.x, r.y + off.y, 0));
            Vector3 b = guiMatrix.MultiplyPoint3x4(new Vector3(r.x + r.width + off.x, r.y + r.height + off.y, 0));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        internal static Vector2 ToLocal(Vector2 screen)
        {
            Vector3 p = guiMatrix.inverse.MultiplyPoint3x4(new Vector3(screen.x, screen.y, 0));
            Vector2 off = Top.offset;
            return new Vector2(p.x - off.x, p.y - off.y);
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
        public static void BeginGroup(Rect position, GUIStyle style) { Record("Box", position, "", Bg(style), false); BeginGroup(position); }
        public static void BeginGroup(Rect position, string text) { Record("Box", position, text, null, false); BeginGroup(position); }
        public static void BeginGroup(Rect position, GUIContent content) { Record("Box", position, content.text, content.image, false); BeginGroup(position); }
        public static void EndGroup() { if (clips.Count > 1) clips.RemoveAt(clips.Count - 1); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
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
        public static void EndScrollView(bool handleScrollWheel) { EndGroup(); }

        // ---- plain draws ----

        public static void Label(Rect r, string text) { Label(r, new GUIContent(text), skin.label); }
        public static void Label(Rect r, Texture image) { Label(r, new GUIContent(image), skin.label); }
        public static void Label(Rect r, GUIContent content) { Label(r, content, skin.label); }
        public static void Label(Rect r, string text, GUIStyle style) { Label(r, new GUIContent(text), style); }
        public static void Label(Rect r, Texture image, GUIStyle style) { Label(r, new GUIContent(image), style); }
        public static void Label(Rect r, GUIContent content, GUIStyle style) { Record("Label", r, content.text, content.image ?? Bg(style), false); }

        public static void Box(Rect r, string text) { Box(r, new GUIContent(text), skin.box); }
        public static void Box(Rect r, Texture image) { Box(r, new GUIContent(image), skin.box); }
        public static void Box(Rect r, GUIContent content) { Box(r, content, skin.box); }
        public static void Box(Rect r, string text, GUIStyle style) { Box(r, new GUIContent(text), style); }
        public static void Box(Rect r, GUIContent content, GUIStyle style) { Record("Box", r, content.text, content.image ?? Bg(style), false); }

        public static void DrawTexture(Rect r, Texture image) { DrawTexture(r, image, ScaleMode.StretchToFill, true, 0); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode) { DrawTexture(r, image, scaleMode, true, 0); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(r, image, scaleMode, alphaBlend, 0); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            if (image == null) { if (Event.current != null && Event.current.type == EventType.Repaint) Debug.LogError("Texture is null"); return; }
            Record("DrawTexture", r, "", image, false);
        }

        // ---- buttons ----

        public static bool Button(Rect r, string text) { return DoButton(r, new GUIContent(text), skin.button, false); }
        public static bool Button(Rect r, Texture image) { return DoButton(r, new GUIContent(image), skin.button, false); }
        public static bool Button(Rect r, GUIContent content) { return DoButton(r, content, skin.button, false); }
        public static bool Button(Rect r, string text, GUIStyle style) { return DoButton(r, new GUIContent(text), style, false); }
        public static bool Button(Rect r, Texture image, GUIStyle style) { return DoButton(r, new GUIContent(image), style, false); }
        public static bool Button(Rect r, GUIContent content, GUIStyle style) { return DoButton(r, content, style, false); }

        public static bool RepeatButton(Rect r, string text) { return DoButton(r, new GUIContent(text), skin.button, true); }
        public static bool RepeatButton(Rect r, Texture image) { return DoButton(r, new GUIContent(image), skin.button, true); }
        public static bool RepeatButton(Rect r, GUIContent content) { return DoButton(r, content, skin.button, true); }
        public static bool RepeatButton(Rect r, string text, GUIStyle style) { return DoButton(r, new GUIContent(text), style, true); }
        public static bool RepeatButton(Rect r, Texture image, GUIStyle style) { return DoButton(r, new GUIContent(image), style, true); }
        public static bool RepeatButton(Rect r, GUIContent content, GUIStyle style) { return DoButton(r, content, style, true); }

        // A Button fires in the MouseUp pass when both the press and the release lie in it; a
        // RepeatButton when pressed and, in the Repaint pass, while the mouse is held in it. The
        // first control (in call order) that takes a press or a release has it for that pass.
        static bool DoButton(Rect r, GUIContent content, GUIStyle style, bool repeat)
        {
            Event e = Event.current;
            Record(repeat ? "RepeatButton" : "Button", r, content.text, content.image ?? Bg(style), false);
            if (e == null || !enabled) return false;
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
                        if (!repeat) changed = true;
                        return !repeat;
                    }
                    return false;
                case EventType.Repaint:
                    return repeat && Input.MouseHeld && Hit(s, e.screenMouse) && Hit(s, pressAt);
            }
            return false;
        }

        // ---- text fields ----

        public static string TextField(Rect r, string text) { return DoText("TextField", r, text, -1, skin.textField, false); }
        public static string TextField(Rect r, string text, int maxLength) { return DoText("TextField", r, text, maxLength, skin.textField, false); }
        public static string TextField(Rect r, string text, GUIStyle style) { return DoText("TextField", r, text, -1, style, false); }
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style) { return DoText("TextField", r, text, maxLength, style, false); }

        public static string PasswordField(Rect r, string password, char maskChar) { return DoText("PasswordField", r, password, -1, skin.textField, true); }
        public static string PasswordField(Rect r, string password, char maskChar, int maxLength) { return DoText("PasswordField", r, password, maxLength, skin.textField, true); }
        public static string PasswordField(Rect r, string password, char maskChar, GUIStyle style) { return DoText("PasswordField", r, password, -1, style, true); }
        public static string PasswordField(Rect r, string password, char maskChar, int maxLength, GUIStyle style) { return DoText("PasswordField", r, password, maxLength, style, true); }

        public static string TextArea(Rect r, string text) { return DoText("TextArea", r, text, -1, skin.textArea, false); }
        public static string TextArea(Rect r, string text, int maxLength) { return DoText("TextArea", r, text, maxLength, skin.textArea, false); }
        public static string TextArea(Rect r, string text, GUIStyle style) { return DoText("TextArea", r, text, -1, style, false); }
        public static string TextArea(Rect r, string text, int maxLength, GUIStyle style) { return DoText("TextArea", r, text, maxLength, style, false); }

        // A press in a field focuses it (a press elsewhere drops the focus); text typed with
        // Engine.Type goes into the focused field, cut to maxLength (0 or less: no limit), and
        // Backspace takes off the last character. A field is known by its script and screen rect.
        static string DoText(string kind, Rect r, string text, int maxLength, GUIStyle style, bool password)
        {
            if (text == null) { Debug.LogError("TextField: text is null"); text = ""; }
            Event e = Event.current;
            Rect s = ToScreen(r);
            if (e != null && enabled)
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
                        changed = true;
                    }
                    else if (e.keyCode == KeyCode.Backspace && text.Length > 0)
                    {
                        text = text.Substring(0, text.Length - 1);
                        changed = true;
                    }
                }
            }
            Record(kind, r, text, null, password);
            return text;
        }

        // ---- windows ----

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, new GUIContent(text), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, new GUIContent(image), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, new GUIContent(text), style); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            Record("Window", clientRect, content.text, content.image ?? Bg(style), false);
            int level = clips.Count;
            BeginGroup(clientRect);
            try { func(id); }
            finally { while (clips.Count > level) EndGroup(); }
            return clientRect;
        }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void FocusWindow(int id) { }
    }
}
