/*
 * The kinds of reward a social action gives: GOLD for gems, LIFE for lives.
 */
namespace Welrinor
{
    public enum RewardType { GOLD, LIFE }
}
