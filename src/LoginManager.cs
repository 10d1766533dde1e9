using Welrinor;

/// <summary>
/// The player's sign-in to the device's game services.
/// </summary>
public class LoginManager : WelrinorSingleton<LoginManager>
{
    public bool IsConnected
    {
        get { return SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected; }
    }
}
