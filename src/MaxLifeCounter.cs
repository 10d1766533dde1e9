/// <summary>
/// Shows ItemManager.CapOfLife as text each time the component is enabled.
/// </summary>
public class MaxLifeCounter : WelrinorText
{
    void OnEnable () {
		Set(ItemManager.CapOfLife.ToString());
    }
}
