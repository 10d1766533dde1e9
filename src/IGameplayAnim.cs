/// <summary>
/// A character of the gameplay scene that reacts to the game's events, as GameplayAnimReporter
/// passes them on.
/// </summary>
public interface IGameplayAnim
{
    void GameStarting();
    void Throw();
    void BirdLanded(bool final);
    void GameOver();
    void Continue();
    void WinOver();
    void Normal();
    void Lose();
    void Win();
    void Aim();
    void Special(SpecialState specialState);
}
