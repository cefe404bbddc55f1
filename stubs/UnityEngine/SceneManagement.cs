// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement). Scenes are not written:
// the host registers, per scene of the build list, code that makes what the scene holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> BuildList = new List<KeyValuePair<string, Action>>();
        static Scene sActive = new Scene { buildIndex = -1 };
        static string sPendingName;
        static AsyncOperation sPendingOperation;

        public static Scene GetActiveScene() => sActive;
        /// <summary>
        /// The mode is ignored, so Additive still unloads the open scene as Single does in Unity; a
        /// second call before the load drops the first request.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            sPendingName = sceneName;
            sPendingOperation = new AsyncOperation();
            return sPendingOperation;
        }

        internal static void Reset() { BuildList.Clear(); sActive = new Scene { buildIndex = -1 }; sPendingName = null; sPendingOperation = null; }

        internal static void DoPendingLoad()
        {
            if (sPendingName == null) return;
            string name = sPendingName;
            AsyncOperation op = sPendingOperation;
            sPendingName = null;
            Load(name);
            op.isDone = true;
        }

        internal static void Load(string sceneName)
        {
            int index = BuildList.FindIndex(s => s.Key == sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build list");
            foreach (GameObject root in World.Roots.ToList())
                if (!root.mKeep) World.DestroyNow(root);
            sActive = new Scene { name = sceneName, buildIndex = index };
            Debug.Log("Loading scene " + sceneName);
            World.Call(null, () => { BuildList[index].Value(); return null; });
        }
    }
}
