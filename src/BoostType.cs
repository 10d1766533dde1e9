public enum BoostType
{
    Magic,
    Bomb,
    Fireball,
    Snake
}
