namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// The player's skill that a league is picked by: the highest level unlocked.
    /// </summary>
    public class CustomSkill
    {
        public int Skill;

        public CustomSkill(int skill)
        {
            Skill = skill;
        }
    }
}
