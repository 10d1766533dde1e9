// Stand-in for UnityEngine.SceneManagement: scenes are what the host registered with
// Engine.RegisterScene; loading one destroys what is not kept, builds it and raises sceneLoaded.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene(-1, null);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            Scene scene = Engine.LoadScene(sceneBuildIndex);
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));

        /// <summary>The load happens in the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Action load = null;
            load = () => { Engine.frameHooks.Remove(load); LoadScene(sceneBuildIndex); op.Complete(); };
            Engine.frameHooks.Add(load);
            return op;
        }

        static SceneManager() => Engine.resetHooks.Add(() => { active = new Scene(-1, null); sceneLoaded = null; });
    }
}
