using System;

/// <summary>
/// One looping gameplay background: the names of its background art and music.
/// </summary>
[Serializable]
public class GameViewLoop
{
    public string bgSprite;
    public string bgMusic;
}
