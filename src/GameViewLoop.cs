/// <summary>
/// One look of the game scene: the background sprite's and the music clip's names.
/// </summary>
[System.Serializable]
public class GameViewLoop
{
    public string bgSprite;
    public string bgMusic;
}
