// Stand-in for the Facebook SDK (Facebook.Unity). Nothing in the game calls it; its scripts only
// import the namespace. The player is never logged in.
namespace Facebook.Unity
{
    public static class FB { }
}
