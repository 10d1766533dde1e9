namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// How a player shows on the boards: avatar and name.
    /// </summary>
    public class PlayerData
    {
        public int AvtaarId;
        public string Name;

        public PlayerData(int avtaarId, string name)
        {
            AvtaarId = avtaarId;
            Name = name;
        }
    }
}
