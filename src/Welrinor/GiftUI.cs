namespace Welrinor
{
    /// <summary>
    /// The gift popup that the spin wheel hands its prize to.
    /// </summary>
    public class GiftUI : UnityEngine.MonoBehaviour
    {
    }
}
