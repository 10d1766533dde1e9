/// <summary>
/// A level's settings: the score for each star, and the balls an average win takes.
/// </summary>
public class LevelConfigData
{
    public int StarOneScore;
    public int StarTwoScore;
    public int StarThreeScore;
    public int AvgWinBalls;
}
