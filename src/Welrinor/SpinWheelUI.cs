namespace Welrinor
{
    /// <summary>
    /// The spin wheel's popup.
    /// </summary>
    public class SpinWheelUI : UnityEngine.MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
