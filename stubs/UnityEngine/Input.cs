// Stand-in for the Unity engine: touch input (host-fed) and the phone screen
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch[] s_next = new Touch[0], s_now = new Touch[0];
        private static Vector2 s_lastPosition;

        private static void ResetStatics()
        {
            s_next = new Touch[0];
            s_now = new Touch[0];
            s_lastPosition = Vector2.zero;
        }

        /// <summary>Host side: the touches of the next frame only.</summary>
        public static void SetTouches(params Touch[] touches) { s_next = touches; }

        public static int touchCount { get { return s_now.Length; } }
        public static Touch GetTouch(int index) { return s_now[index]; }

        /// <summary>As on a phone: the first touch's position, kept after the finger lifts.</summary>
        public static Vector3 mousePosition { get { return s_lastPosition; } }

        internal static void BeginFrame()
        {
            s_now = s_next;
            s_next = new Touch[0];
            if (s_now.Length > 0) { s_lastPosition = s_now[0].position; }
        }

        internal static void EndFrame() { s_now = new Touch[0]; }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        private static void ResetStatics() { sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
