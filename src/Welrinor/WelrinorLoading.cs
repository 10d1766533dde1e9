using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The loading overlay.
    /// </summary>
    public class WelrinorLoading : WelrinorSingletonSafe<WelrinorLoading>
    {
        /// <summary>
        /// Shows the loading overlay in the given style while the game scene loads.
        /// </summary>
        public void ShowLevelLoadingEffect(int effect)
        {
            gameObject.SetActive(true);
            Debug.Log("Loading the game, effect " + effect);
            WelrinorSceneManager.LoadSceneAsync(Constants.Levels.GAME).completed += loaded => Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
