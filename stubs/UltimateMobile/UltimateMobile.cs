// Stand-in for the mobile game-service and Facebook plug-ins (UM_GameServiceManager, SPFacebook):
// sign-in services that can't be had here. No player connects and Facebook is never logged in.
using System;
using SA.Common.Pattern;

public class UM_Player
{
    public string PlayerId { get; internal set; }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected = delegate { };

    public UM_Player Player { get; private set; }
}

public class SPFacebookUser
{
    public string Id { get; internal set; }
}

public class SPFacebook : Singleton<SPFacebook>
{
    public bool IsLoggedIn => false;

    public SPFacebookUser userInfo { get; private set; }
}
