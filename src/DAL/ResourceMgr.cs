using System.Collections.Generic;
using UnityEngine;

namespace DAL
{
    /// <summary>
    /// Loads the game's sounds and item prefabs from Resources and counts the distinct ones loaded.
    /// </summary>
    public class ResourceMgr
    {
        static HashSet<string> s_loadedPaths = new HashSet<string>();

        /// <summary>
        /// The clip at Resources/audio/ID, or null when there is none.
        /// </summary>
        public static AudioClip GetAudioById(string id)
        {
            return Load<AudioClip>("audio/" + id);
        }

        /// <summary>
        /// The prefab at Resources/prefabs/ID, or null when there is none.
        /// </summary>
        public static GameObject GetPrefabById(string id)
        {
            return Load<GameObject>("prefabs/" + id);
        }

        public static int LoadedResourcesCount()
        {
            return s_loadedPaths.Count;
        }

        static T Load<T>(string path) where T : UnityEngine.Object
        {
            T res = Resources.Load<T>(path);
            if (res != null)
            {
                s_loadedPaths.Add(path);
            }
            return res;
        }
    }
}
