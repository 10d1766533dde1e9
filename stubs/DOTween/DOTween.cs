// Stand-in for DOTween (DG.Tweening). Nothing in the game calls it; its scripts only import the
// namespace.
namespace DG.Tweening
{
    public static class DOTween { }
}
