/*
 * Five difficulty grades, valued 0 for VeryEasy up to 4 for VeryHard.
 */
namespace Welrinor
{
    public enum DifficultyCategory
    {
        VeryEasy,
        Easy,
        Medium,
        Hard,
        VeryHard
    }
}
