using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welrinor
{
    public static class WelrinorSceneManager
    {
        /// <summary>
        /// Loads the scene at the build index; the load completes in a following frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return SceneManager.LoadSceneAsync(sceneBuildIndex);
        }
    }
}
