// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK). Nothing in the game calls it; its scripts
// only import the namespace.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics { }
}
