// Stand-in for the Unity engine: Debug log, Application (an Android phone) and Profiler figures from the .NET GC
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static class Application
    {
        /// <summary>
        /// This is always Android and never the editor, whatever machine runs the stub, unlike
        /// Unity, which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        /// <summary>Every authorization is granted at once.</summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { isDone = true, progress = 1f }; }
        /// <summary>
        /// This is always true here, while Unity returns false until the user has granted the
        /// permission.
        /// </summary>
        public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
        public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().TotalCommittedBytes; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0L, GetTotalReservedMemory() - GetTotalAllocatedMemory()); }
    }
}
