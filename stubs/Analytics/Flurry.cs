// Stand-in for the Flurry analytics plug-in: an analytics-service stand-in that logs the session start instead of sending it.
using UnityEngine;

namespace Analytics
{
    public enum LogLevel
    {
        All,
        Info,
        Error,
        None
    }

    public interface IAnalytics
    {
        void SetLogLevel(LogLevel level);
        void StartSession(string iOSApiKey, string androidApiKey);
    }

    // The one component of type T: the one found in the scene, or a new kept object holding it.
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance
        {
            get
            {
                T instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public LogLevel Level = LogLevel.Error;
        public string SessionKey;

        public void SetLogLevel(LogLevel level)
        {
            Level = level;
        }

        // The running platform picks its key: Android the Android key, iPhone the iOS key.
        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            switch (Application.platform)
            {
            case RuntimePlatform.Android:
                SessionKey = androidApiKey;
                break;
            case RuntimePlatform.IPhonePlayer:
                SessionKey = iOSApiKey;
                break;
            default:
                SessionKey = null;
                break;
            }
            if (Level != LogLevel.None)
                Debug.Log(SessionKey != null ? "Flurry: session started on " + Application.platform + " with key '" + SessionKey + "'"
                    : "Flurry: no session on " + Application.platform);
        }
    }
}
