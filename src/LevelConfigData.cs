/// <summary>
/// One level's settings: the scores that earn its stars.
/// </summary>
public class LevelConfigData
{
    public int StarOneScore;
    public int StarTwoScore;
    public int StarThreeScore;
}
