using Welrinor;

/// <summary>
/// The gameplay scene's screen: pausing and the boost buttons.
/// </summary>
public class GameSceneController : WelrinorSingletonScene<GameSceneController>
{
    public void PauseGame(bool pause)
    {
        if (WelrinorSingletonScene<GameplayController>.HasInstance)
            WelrinorSingletonScene<GameplayController>.Instance.gamePaused = pause;
    }
}
