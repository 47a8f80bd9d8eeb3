// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the program, and TextAsset
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        private static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        private static void ResetStatics() { s_cache = new Dictionary<string, Object>(); }

        public static Object Load(string path) { return Load<Object>(path); }

        /// <summary>path.json/.txt as a TextAsset, path.prefab as a GameObject, path.wav as an AudioClip; null when missing. Cached per path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!s_cache.TryGetValue(path, out Object asset)) { s_cache[path] = asset = Read(path); }
            return asset as T;
        }

        private static Object Read(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path), name = Path.GetFileName(path);
            foreach (string ext in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + ext)) { return new TextAsset(File.ReadAllText(file + ext)) { name = name }; }
            }
            if (File.Exists(file + ".prefab")) { return ReadPrefab(File.ReadAllLines(file + ".prefab"), name); }
            if (File.Exists(file + ".wav")) { return AudioClip.LoadWav(File.ReadAllBytes(file + ".wav"), name); }
            return null;
        }

        /// <summary>
        /// A placeholder prefab: each non-empty line is a child path ("f02/HeadPosition"), optionally followed by
        /// ":Type1,Type2" naming UnityEngine component types to add to it. The result is an asset, in no scene.
        /// </summary>
        private static GameObject ReadPrefab(string[] lines, string name)
        {
            GameObject root = new GameObject(name, false);
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                string[] parts = line.Split(':');
                Transform t = root.transform;
                foreach (string part in parts[0].Trim().Split('/'))
                {
                    Transform child = t.Find(part);
                    if (child is null)
                    {
                        child = new GameObject(part, false).transform;
                        child.SetParent(t, false);
                    }
                    t = child;
                }
                foreach (string type in parts.Length > 1 ? parts[1].Split(',') : new string[0])
                {
                    string n = type.Trim();
                    t.gameObject.AddComponent(typeof(Object).Assembly.GetType(n.Contains('.') ? n : "UnityEngine." + n, true));
                }
            }
            return root;
        }
    }
}
