using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The loading overlay.
    /// </summary>
    public class WelrinorLoading : WelrinorSingletonSafe<WelrinorLoading>
    {
        /// <summary>
        /// Shows the loading overlay in the given style and loads the game scene.
        /// </summary>
        public void ShowLevelLoadingEffect(int effect)
        {
            gameObject.SetActive(true);
            Debug.Log("Loading the game, effect " + effect);
            WelrinorSceneManager.LoadSceneAsync(Constants.Levels.GAME);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
