// Stand-in for Unity's immediate-mode GUI. Nothing is rendered: DrawTexture, Label, Button and ModalWindow
// record what was drawn this frame (GUI.drawn) for the host to print. A button returns true when this
// frame's mouse-up and the press before it both fall in its rect, and uses the event; while a modal window is up, only the
// controls inside it answer.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { MiddleLeft, MiddleCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public bool wordWrap;
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUIContent
    {
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public static class GUIUtility
    {
        public static bool hasModalWindow { get; internal set; }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>What the screens drew in the last OnGUI pass, one line each.</summary>
        public static List<string> drawn = new List<string>();
        public static Color color = Color.white;
        static bool modalShown;
        static bool insideModal;

        internal static void BeginFrame() { drawn.Clear(); modalShown = false; color = Color.white; }
        internal static void EndFrame() { GUIUtility.hasModalWindow = modalShown; }

        static string Name(Texture t) { return (object)t == null ? "(none)" : t.name; }

        public static void DrawTexture(Rect position, Texture image) { drawn.Add("texture " + Name(image) + " " + position); }

        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("label " + position + " " + text); }

        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, style.normal.background, text); }

        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image, string.Empty); }

        static bool Button(Rect position, Texture image, string text)
        {
            drawn.Add("button " + Name(image) + " " + position + (string.IsNullOrEmpty(text) ? "" : " " + text));
            if (GUIUtility.hasModalWindow && !insideModal) return false;
            Event e = Event.current;
            if (e.type != EventType.MouseUp || !position.Contains(e.mousePosition) || !position.Contains(Event.pressPosition)) return false;
            // The button uses the event, so no control drawn after it sees the same tap.
            e.type = EventType.Used;
            return true;
        }

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content)
        {
            drawn.Add("window " + clientRect);
            modalShown = true;
            insideModal = true;
            try { func(id); }
            finally { insideModal = false; }
            return clientRect;
        }
    }
}
