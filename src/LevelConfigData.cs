/// <summary>
/// A level's settings: the score for each star, its dragons (0, 1, or 2 for a mini boss before the
/// boss), and the balls an average win takes.
/// </summary>
public class LevelConfigData
{
    public int Level;
    public int StarOneScore;
    public int StarTwoScore;
    public int StarThreeScore;
    public int Dragons;
    public int AvgWinBalls;
}
