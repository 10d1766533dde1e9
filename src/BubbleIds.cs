/*
 * Defines fixed integer ids for special bubble kinds, plus an extension method that maps a
 * BoostType to one of those ids.
 */
using Welrinor;

public static class BubbleIds
{
    public const int IRON = 13;
    public const int THUNDER = 14;
    public const int STONE = 15;
    public const int THUNDER_VERTICAL = 16;
    public const int MUSHROOM = 17;
    public const int MAGIC = 19;
    public const int BOMB = 20;
    public const int ROWBOMB = 21;
    public const int PARACHUTEBOMB = 22;
    public const int FIREBALL = 23;
    public const int SNAKE = 24;
    public const int COLORBOMB = 25;
    public const int SUPERBOMB = 26;

    /// <summary>
    /// Bomb, Magic, Fireball and Snake map to their ids; every other boost type returns -1.
    /// </summary>
    public static int GetBoostBubbleId(this BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.Bomb: return BOMB;
            case BoostType.Magic: return MAGIC;
            case BoostType.Fireball: return FIREBALL;
            case BoostType.Snake: return SNAKE;
            default: return -1;
        }
    }
}
