// Engine stand-in: automatic GUI layout, kept plain: areas, rows and columns stack their controls
// one after another with the sizes given or a size from the text.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly bool isWidth;
        internal readonly float value;
        internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
    }

    public static class GUILayout
    {
        class Group
        {
            public Vector2 origin;
            public Vector2 cursor;
            public float width;
            public bool horizontal;
            public Vector2 extent;
        }

        static readonly Stack<Group> stack = new Stack<Group>();

        internal static void Reset() { stack.Clear(); }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

        static Group Top()
        {
            if (stack.Count == 0) stack.Push(new Group { width = Screen.width });
            return stack.Peek();
        }

        /// <summary>
        /// Sizes are a guess from the character count and font size, while Unity measures the
        /// content with the style's font and padding.
        /// </summary>
        static Rect Place(string text, GUIStyle style, GUILayoutOption[] options)
        {
            Group g = Top();
            int size = style != null && style.fontSize > 0 ? style.fontSize : 13;
            float w = g.horizontal ? (text ?? "").Length * size * 0.6f + 8f : g.width - (g.cursor.x - g.origin.x);
            float h = size + 8f;
            foreach (GUILayoutOption o in options ?? new GUILayoutOption[0])
                if (o.isWidth) w = o.value; else h = o.value;
            Rect r = new Rect(g.cursor.x, g.cursor.y, w, h);
            Advance(g, w, h);
            return r;
        }

        static void Advance(Group g, float w, float h)
        {
            if (g.horizontal) g.cursor.x += w; else g.cursor.y += h;
            g.extent.x = Mathf.Max(g.extent.x, g.cursor.x - g.origin.x + (g.horizontal ? 0f : w));
            g.extent.y = Mathf.Max(g.extent.y, g.cursor.y - g.origin.y + (g.horizontal ? h : 0f));
        }

        /// <summary>An area inside another area is placed relative to it.</summary>
        public static void BeginArea(Rect screenRect)
        {
            Vector2 origin = screenRect.position + (stack.Count > 0 ? stack.Peek().origin : Vector2.zero);
            stack.Push(new Group { origin = origin, cursor = origin, width = screenRect.width });
        }

        public static void EndArea() { if (stack.Count > 0) stack.Pop(); }

        static void BeginNested(bool horizontal)
        {
            Group parent = Top();
            stack.Push(new Group { origin = parent.cursor, cursor = parent.cursor, width = parent.width - (parent.cursor.x - parent.origin.x), horizontal = horizontal });
        }

        static void EndNested()
        {
            Group g = stack.Pop();
            Advance(Top(), g.extent.x, g.extent.y);
        }

        /// <summary>
        /// The options are ignored here, whereas Unity applies a width or height given to the row
        /// or column.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { BeginNested(true); }
        public static void EndHorizontal() { EndNested(); }
        public static void BeginVertical(params GUILayoutOption[] options) { BeginNested(false); }
        public static void EndVertical() { EndNested(); }

        /// <summary>
        /// Nothing clips the content or draws scrollbars, and the position comes back unchanged,
        /// while Unity returns the new position when the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
        {
            Group parent = Top();
            Vector2 start = parent.cursor - scrollPosition;
            stack.Push(new Group { origin = start, cursor = start, width = parent.width });
            return scrollPosition;
        }

        public static void EndScrollView() { if (stack.Count > 1) stack.Pop(); }

        public static void Space(float pixels) { Advance(Top(), Top().horizontal ? pixels : 0f, Top().horizontal ? 0f : pixels); }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.LayoutRecord("Label", Place(text, style, options), text);
        }

        public static void Box(Texture image, params GUILayoutOption[] options)
        {
            GUI.LayoutRecord("Box", Place("", null, options), image != null ? image.name : "");
        }

        public static bool Button(Texture image, params GUILayoutOption[] options)
        {
            Rect r = Place("", null, options);
            GUI.LayoutRecord("Button", r, image != null ? image.name : "");
            return GUI.LayoutClicked(r);
        }
    }
}
