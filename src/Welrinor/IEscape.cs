namespace Welrinor
{
    /// <summary>
    /// Something that handles the back key while it is the newest handler added to WelrinorEscape.
    /// </summary>
    public interface IEscape
    {
        void Escaped();
    }
}
