using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// The gameplay scene's screen: pausing and the booster buttons.
/// </summary>
public class GameSceneController : WelrinorSingletonScene<GameSceneController>
{
    [Serializable]
    public class BoosterButton
    {
        public BoostType boost;
        public Transform button;
    }

    public BoosterButton[] boosterButtons;

    public void PauseGame(bool pause)
    {
        if (WelrinorSingletonScene<GameplayController>.HasInstance)
            WelrinorSingletonScene<GameplayController>.Instance.gamePaused = pause;
    }

    /// <summary>
    /// Where the button of the boost is, for a tutorial's pointer; the pointer's own place when the
    /// screen has no such button.
    /// </summary>
    public Vector2 UnlockedBoosterPosition(BoostType boost, Transform tutorial)
    {
        foreach (var booster in boosterButtons)
            if (booster.boost == boost)
                return booster.button.position;
        return tutorial.GetChild(0).position;
    }
}
