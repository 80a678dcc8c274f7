// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, Event) and Font (engine not available here): called members only.
namespace UnityEngine
{
    public class Font : Object
    {
        public Font()
        {
            name = string.Empty;
        }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public class GUIContent
    {
        public GUIContent()
        {
            text = string.Empty;
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUI
    {
        // The texts drawn in the last frame and in this one.
        private static System.Collections.Generic.HashSet<string> s_Drawn = new System.Collections.Generic.HashSet<string>();
        private static System.Collections.Generic.HashSet<string> s_Drawing = new System.Collections.Generic.HashSet<string>();

        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        internal static void DrawText(string text)
        {
            if (s_Drawing.Add(text) && !s_Drawn.Contains(text) && StandIn.Engine.Drawn != null)
            {
                StandIn.Engine.Drawn(text, null);
            }
        }

        internal static void EndFrame()
        {
            System.Collections.Generic.HashSet<string> drawn = s_Drawn;
            s_Drawn = s_Drawing;
            s_Drawing = drawn;
            s_Drawing.Clear();
        }

        /// <summary>
        /// Always false, and DrawTexture below draws nothing, unlike Unity, where Button returns
        /// true on the frame it is clicked and DrawTexture draws the image.
        /// </summary>
        public static bool Button(Rect position, GUIContent content)
        {
            return false;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void FlexibleSpace()
        {
        }

        /// <summary>
        /// Draws no box. The text only goes to GUI.DrawText, which passes it to
        /// StandIn.Engine.Drawn on the first frame it appears after a frame without it, provided
        /// EndFrame runs once per frame.
        /// </summary>
        public static void Box(string text, params GUILayoutOption[] options)
        {
            GUI.DrawText(text);
        }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8
    }

    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }

        public bool isKey
        {
            get { return type == EventType.KeyDown || type == EventType.KeyUp; }
        }
    }
}
