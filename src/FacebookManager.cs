using System;
using Welrinor;

/// <summary>
/// The player's Facebook sign-in; OnLogin is raised when a login succeeds.
/// </summary>
public class FacebookManager : WelrinorSingleton<FacebookManager>
{
    public static event Action OnLogin = delegate { };
}
