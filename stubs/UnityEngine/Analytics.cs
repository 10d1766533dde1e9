// Stand-in for Unity Analytics (UnityEngine.Analytics). Nothing in the game calls it; its scripts
// only import the namespace.
namespace UnityEngine.Analytics
{
    public static class Analytics { }
}

// Unity's assertions (UnityEngine.Assertions): namespace only, imported but not called.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
