using UnityEngine;
using Welrinor;

/// <summary>
/// The level being played: its mode, the balls left, and how it ends.
/// </summary>
public class GameplayController : WelrinorSingletonScene<GameplayController>
{
    [SerializeField] private GameType gameType = GameType.BallsFall;

    /// <summary>The offer shown when the level is lost.</summary>
    public ContinueUI continueUI;
    public int ballsLeft;
    public bool isGameOver;

    public GameType GameType
    {
        get { return gameType; }
    }

    public void AddMoreBall(int balls, bool showEffect)
    {
        ballsLeft += balls;
    }

    private void Start()
    {
        if (continueUI != null) continueUI.LevelStarted();
    }

    public void GameContinued()
    {
        if (continueUI != null) continueUI.ShowUI(false);
        isGameOver = false;
        Debug.Log("Game continued with " + ballsLeft + " balls");
    }

    public void GameOverAfterContinue()
    {
        isGameOver = true;
        Debug.Log("Game over");
    }
}
