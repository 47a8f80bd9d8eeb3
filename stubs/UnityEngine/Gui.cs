// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout) driven by the host; layout draws nothing
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly float m_width;
        internal GUILayoutOption(float width) { m_width = width; }
    }

    public static class GUI
    {
        /// <summary>Host side: the texts Label and Box drew in the last OnGUI pass.</summary>
        public static List<string> Shown = new List<string>();

        private static string s_typed;
        private static HashSet<string> s_press = new HashSet<string>(), s_pressing = new HashSet<string>();

        /// <summary>
        /// This starts as an all-zero matrix, unlike Unity, where GUI.matrix starts as the
        /// identity.
        /// </summary>
        public static Matrix4x4 matrix { get; set; }
        public static GUISkin skin { get; } = new GUISkin();

        private static void ResetStatics()
        {
            Shown = new List<string>();
            s_typed = null;
            s_press = new HashSet<string>();
            s_pressing = new HashSet<string>();
        }

        /// <summary>Host side: the text the next TextField or TextArea returns (once).</summary>
        public static void Type(string text) { s_typed = text; }

        /// <summary>Host side: the Button or Toggle with that text reacts in the next OnGUI pass (a Texture toggle: the texture's name).</summary>
        public static void Press(string label) { s_press.Add(label); }

        internal static void BeginPass()
        {
            Shown.Clear();
            s_pressing = s_press;
            s_press = new HashSet<string>();
        }

        internal static bool Pressed(string label) { return s_pressing.Contains(label); }

        internal static string Field(string text)
        {
            string typed = s_typed ?? text;
            s_typed = null;
            return typed;
        }

        internal static void Show(string text) { Shown.Add(text); }

        public static bool Toggle(Rect position, bool value, string text) { return Pressed(text) ? !value : value; }
        public static bool Toggle(Rect position, bool value, Texture image) { return Pressed(image ? image.name : string.Empty) ? !value : value; }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Show(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        /// <summary>
        /// This always returns value unchanged, because the host has no call that moves a slider;
        /// Unity returns the value the user dragged to.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
    }
}
