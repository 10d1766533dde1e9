// Stand-in for the mobile game-service and Facebook plug-ins (UM_GameServiceManager, SPFacebook):
// sign-in services that can't be had here. No player connects unless a test's own call does;
// Facebook is never logged in.
using System;
using SA.Common.Pattern;

public class UM_Player
{
    public string PlayerId { get; internal set; }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected = delegate { };

    readonly System.Collections.Generic.HashSet<string> unlocked = new System.Collections.Generic.HashSet<string>();

    public UM_Player Player { get; private set; }
    public bool IsConnected { get; private set; }
    public void Connect() => IsConnected = true;
    /// <summary>An unlocked achievement has progress 100.</summary>
    public float GetAchievementProgress(string id) => unlocked.Contains(id) ? 100f : 0f;
    public void UnlockAchievement(string id) { unlocked.Add(id); UnityEngine.Debug.Log("Achievement unlocked: " + id); }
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
