// Stand-in for the Unity Ads service: a rewarded video is ready unless the host turns that off, and showing one finishes it at once.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Host side: whether a video is ready to show (true after Host.Reset).
        public static bool Ready = true;

        public static bool IsReady(string placementId)
        {
            return Ready;
        }

        // Logs the show and reports the result: Finished when a video was ready, Failed otherwise.
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement.Show " + placementId + (Ready ? "" : " (not ready)"));
            options?.resultCallback?.Invoke(Ready ? ShowResult.Finished : ShowResult.Failed);
        }

        static void ResetStatics()
        {
            Ready = true;
        }
    }
}
