/*
 * While this object is active it forces gameplay touch off every frame and turns it back on when
 * disabled. Both steps are skipped if no GameplayController exists.
 */
using Welrinor;
using UnityEngine;

public class DisableGameTouch : MonoBehaviour
{
    private void Update()
    {
        if (WelrinorSingletonScene<GameplayController>.HasInstance)
        {
            WelrinorSingletonScene<GameplayController>.Instance.IsGameTouchActive = false;
        }
    }

    private void OnDisable()
    {
        if (WelrinorSingletonScene<GameplayController>.HasInstance)
        {
            WelrinorSingletonScene<GameplayController>.Instance.IsGameTouchActive = true;
        }
    }
}
