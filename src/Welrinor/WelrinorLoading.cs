namespace Welrinor
{
    /// <summary>
    /// The loading overlay.
    /// </summary>
    public class WelrinorLoading : WelrinorSingletonSafe<WelrinorLoading>
    {
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
