using Welrinor;

/// <summary>
/// The gameplay scene's rules: the board, the canon and the loaded bubble.
/// </summary>
public class GameplayController : WelrinorSingletonScene<GameplayController>
{
    public bool gamePaused;
}
