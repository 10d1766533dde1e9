/// <summary>
/// The scale tween of TweenMe, on a popup's plane.
/// </summary>
public class PlaneTweener : TweenMe
{
}
