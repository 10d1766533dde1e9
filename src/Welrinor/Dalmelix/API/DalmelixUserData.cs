namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// The player's profile as saved on the device.
    /// </summary>
    public class DalmelixUserData
    {
        public int PlayerAvtaar;
    }
}
