// Engine stand-in: the immediate-mode GUI. Controls draw nothing; each frame they are recorded
// (kind, screen rect after GUI.matrix, text or texture name) for the host to print, and the host's
// clicks, typed text and keys come back as the engine's GUI events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout, Used }

    public enum ScaleMode { StretchToFill, ScaleToFit }

    public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public KeyCode keyCode;
        public Vector2 mousePosition;
        internal string typed;
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public void Use() { type = EventType.Used; }
    }

    /// <summary>One control drawn in a frame, as the host prints it.</summary>
    public class DrawnControl
    {
        public string kind;
        public Rect rect;
        public string text;
        public float alpha;
        public int depth;
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            fontSize = other.fontSize;
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }

        public static GUIStyle none { get { return new GUIStyle(); } }

    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle toggle = new GUIStyle { name = "toggle" };
        public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            foreach (GUIStyle s in new[] { label, button, box, textField, toggle, verticalScrollbar })
                if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            foreach (GUIStyle s in customStyles)
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + Event.current?.type);
            return GUIStyle.none;
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin { name = "GameSkin" };
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static readonly Dictionary<MonoBehaviour, int> scriptDepth = new Dictionary<MonoBehaviour, int>();
        static List<DrawnControl> recording = new List<DrawnControl>();
        static readonly Queue<Event> queued = new Queue<Event>();
        static MonoBehaviour currentScript;
        static int controlIndex;
        static string nextControlName;
        static string focusName;
        static object focusedScript;
        static int focusedIndex = -1;
        static bool focusSeen;

        public static GUISkin skin = defaultSkin;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static int depth;

        /// <summary>The controls drawn in the last frame.</summary>
        public static List<DrawnControl> LastFrame { get; private set; } = new List<DrawnControl>();

        // ---- the host's side ----

        /// <summary>The button goes down at once, so the next Update sees it held, and comes up with the click's events.</summary>
        public static void QueueClick(float x, float y)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
            Input.Press(KeyCode.Mouse0);
            queued.Enqueue(new Event { type = EventType.MouseDown, mousePosition = new Vector2(x, y) });
            queued.Enqueue(new Event { type = EventType.MouseUp, mousePosition = new Vector2(x, y) });
        }

        public static void QueueKey(KeyCode key) { queued.Enqueue(new Event { type = EventType.KeyDown, keyCode = key }); }

        public static void QueueText(string text) { queued.Enqueue(new Event { type = EventType.KeyDown, typed = text }); }

        /// <summary>As the engine: Layout and Repaint first, then a Layout and the event for each input event.</summary>
        internal static void RunFrame(List<MonoBehaviour> scripts)
        {
            List<MonoBehaviour> withGui = scripts.FindAll(s => HasOnGUI(s));
            recording = new List<DrawnControl>();
            focusSeen = false;
            Pass(withGui, new Event { type = EventType.Layout }, false);
            Pass(withGui, new Event { type = EventType.Repaint }, true);
            if (!focusSeen) { focusedScript = null; focusedIndex = -1; }
            LastFrame = new List<DrawnControl>(System.Linq.Enumerable.OrderByDescending(recording, c => c.depth));
            int pending = queued.Count;
            for (int i = 0; i < pending; i++)
            {
                Event e = queued.Dequeue();
                if (e.type == EventType.MouseUp) Input.Release(KeyCode.Mouse0);
                List<MonoBehaviour> order = new List<MonoBehaviour>(System.Linq.Enumerable.OrderBy(withGui, Depth));
                Pass(order, new Event { type = EventType.Layout }, false);
                Pass(order, e, false);
            }
        }

        static int Depth(MonoBehaviour mb) { return scriptDepth.TryGetValue(mb, out int d) ? d : 0; }

        static bool HasOnGUI(MonoBehaviour mb)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetMethod("OnGUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly) != null) return true;
            return false;
        }

        static void Pass(List<MonoBehaviour> scripts, Event e, bool record)
        {
            Event.current = e;
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                currentScript = mb;
                controlIndex = 0;
                matrix = Matrix4x4.identity;
                color = Color.white;
                skin = defaultSkin;
                depth = 0;
                groups.Clear();
                GUILayout.Reset();
                Engine.Invoke(mb, "OnGUI", null, false, out _);
                if (record) scriptDepth[mb] = depth;
            }
            currentScript = null;
            Event.current = null;
        }

        // ---- placing and recording ----

        internal static Rect ToScreen(Rect r)
        {
            Vector2 offset = Vector2.zero;
            foreach (Vector2 g in groups) offset += g;
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (Vector2 corner in new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax) })
            {
                Vector3 p = matrix.MultiplyPoint3x4(new Vector3(corner.x + offset.x, corner.y + offset.y, 0f));
                xMin = Mathf.Min(xMin, p.x); yMin = Mathf.Min(yMin, p.y);
                xMax = Mathf.Max(xMax, p.x); yMax = Mathf.Max(yMax, p.y);
            }
            return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
        }

        static void Record(string kind, Rect position, string text)
        {
            if (Event.current == null || Event.current.type != EventType.Repaint) return;
            recording.Add(new DrawnControl { kind = kind, rect = ToScreen(position), text = text ?? "", alpha = color.a, depth = depth });
        }

        static string Describe(GUIContent content)
        {
            if (content == null) return "";
            if (!string.IsNullOrEmpty(content.text)) return content.text;
            return content.image != null ? content.image.name : "";
        }

        /// <summary>True when the current event is a click of the mouse inside this control, which it then uses.</summary>
        static bool Clicked(Rect position) { return Clicked(position, false); }

        /// <summary>
        /// A MouseUp inside the rect counts as a click even when the press began elsewhere, whereas
        /// Unity's button returns true only if the MouseDown also landed on that same control,
        /// which it then holds as the hot control.
        /// </summary>
        static bool Clicked(Rect position, bool takesFocus)
        {
            Event e = Event.current;
            int index = controlIndex++;
            if (e == null) return false;
            if (e.type != EventType.MouseDown && e.type != EventType.MouseUp) return false;
            if (!ToScreen(position).Contains(e.mousePosition)) return false;
            bool up = e.type == EventType.MouseUp;
            e.Use();
            if (!up && takesFocus) { focusedScript = currentScript; focusedIndex = index; focusName = null; }
            return up;
        }

        public static void Label(Rect position, string text) { Record("Label", position, text); }
        /// <summary>
        /// The style is ignored, and only the kind, rect and text are recorded, while Unity lays
        /// out and draws the text with the style's font, size, alignment and colour.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }

        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }
        public static void Box(Rect position, Texture image) { Record("Box", position, image != null ? image.name : ""); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, image != null ? image.name : ""); }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Button", position, Describe(content));
            return Clicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, text, skin.toggle); }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            Record("Toggle", position, text + (value ? " [on]" : " [off]"));
            return Clicked(position) ? !value : value;
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

        /// <summary>
        /// The scale mode is ignored and only the texture's name is recorded, while Unity
        /// stretches, fits or crops the image inside the rect according to it.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            Record("Texture", position, image != null ? image.name : "");
        }

        public static void SetNextControlName(string name) { nextControlName = name; }

        public static void FocusControl(string name) { focusName = name; focusedScript = null; focusedIndex = -1; }

        public static string TextField(Rect position, string text) { return TextField(position, text, skin.textField); }

        /// <summary>
        /// Only text added at the end and Backspace on the last character are handled, and the
        /// first field drawn takes focus when none is set; Unity's text field keeps a cursor and
        /// selection, handles Delete and arrow keys, and takes keyboard focus only when clicked or
        /// named with FocusControl.
        /// </summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            string controlName = nextControlName;
            nextControlName = null;
            int index = controlIndex;
            Clicked(position, true);
            if (focusName != null && focusName == controlName) { focusedScript = currentScript; focusedIndex = index; }
            if (focusedScript == null && focusName == null) { focusedScript = currentScript; focusedIndex = index; }
            text = text ?? "";
            Event e = Event.current;
            bool focused = focusedScript == (object)currentScript && focusedIndex == index;
            if (focused && e != null && e.type == EventType.KeyDown)
            {
                if (e.typed != null) { text += e.typed; e.Use(); }
                else if (e.keyCode == KeyCode.Backspace && text.Length > 0) { text = text.Substring(0, text.Length - 1); e.Use(); }
            }
            if (focused && e != null && e.type == EventType.Repaint) focusSeen = true;
            Record("TextField", position, text);
            return text;
        }

        /// <summary>
        /// Only the offset is kept, while Unity's group also clips whatever is drawn inside it to
        /// the rect.
        /// </summary>
        public static void BeginGroup(Rect position)
        {
            groups.Push(new Vector2(position.x, position.y));
        }

        public static void EndGroup()
        {
            if (groups.Count > 0) groups.Pop();
        }

        internal static bool LayoutClicked(Rect position) { return Clicked(position); }
        internal static void LayoutRecord(string kind, Rect position, string text) { Record(kind, position, text); }
    }
}
