/// <summary>
/// The scale tween of TweenMe, on an object of the game world rather than the UI.
/// </summary>
public class TweenMeNonUI : TweenMe
{
}
