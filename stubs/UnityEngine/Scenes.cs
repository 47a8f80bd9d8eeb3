// Stand-in for the Unity engine: scenes (SceneManager with a host-side build list, Scene, AsyncOperation)
namespace UnityEngine
{
    /// <summary>A scene load in progress (or an authorization request, finished at once).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int m_index;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        private static List<AsyncOperation> s_loading = new List<AsyncOperation>();
        private static Scene s_active = new Scene { name = string.Empty, buildIndex = -1 };

        private static void ResetStatics()
        {
            s_scenes = new List<KeyValuePair<string, Action>>();
            s_loading = new List<AsyncOperation>();
            s_active = new Scene { name = string.Empty, buildIndex = -1 };
        }

        /// <summary>Host side: appends a scene to the build list (its position is its build index); build makes its objects.</summary>
        public static void AddScene(string name, Action build) { s_scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }

        /// <summary>Loads at the end of the current frame (at once outside a frame).</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Check(sceneBuildIndex);
            Host.AtFrameEnd(() => Load(sceneBuildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }

        /// <summary>Progress rises to 0.9 over three frames and holds there until allowSceneActivation; then the scene loads at that frame's end.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Check(sceneBuildIndex);
            AsyncOperation op = new AsyncOperation { m_index = sceneBuildIndex };
            s_loading.Add(op);
            return op;
        }

        private static void EngineTick()
        {
            foreach (AsyncOperation op in s_loading.ToArray())
            {
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation) { continue; }
                s_loading.Remove(op);
                Host.AtFrameEnd(() =>
                {
                    Load(op.m_index);
                    op.progress = 1f;
                    op.isDone = true;
                });
            }
        }

        private static int IndexOf(string sceneName)
        {
            int index = s_scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0) { throw new ArgumentException("Scene '" + sceneName + "' is not in the build list"); }
            return index;
        }

        private static void Check(int index)
        {
            if (index < 0 || index >= s_scenes.Count) { throw new ArgumentException("Scene index " + index + " is not in the build list"); }
        }

        private static void Load(int index)
        {
            Host.DestroyScene();
            s_active = new Scene { name = s_scenes[index].Key, buildIndex = index };
            s_scenes[index].Value();
        }
    }
}
