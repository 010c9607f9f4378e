// Stand-in for the Unity engine: UnityEngine.SceneManagement. Scenes are made by builders the start
// registers (Engine.RegisterScene); loading runs the builder at the start of the next frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool loaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene
    {
        internal SceneData data;

        public bool isLoaded { get { return data != null && data.loaded; } }

        public GameObject[] GetRootGameObjects()
        {
            if (data == null) throw new System.ArgumentException("The scene is invalid.");
            return data.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.LoadAsync(sceneName, mode);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { data = Engine.SceneByName(name) };
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return Engine.Unload(scene.data);
        }
    }
}
