namespace Welrinor
{
    public enum BoostType
    {
        Arrow, Magic, Bomb, PeekUp, ThreeBubbles, DoubleScore, PlusBalls, ThunderBubble,
        Snake, Fireball, Splash, Freeze, SuperBomb, Parachute, Sheild, DoubleCollectiable
    }
}
