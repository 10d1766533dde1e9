/// <summary>
/// A text label that shows a localized string.
/// </summary>
public class G2UText : WelrinorText
{
}
