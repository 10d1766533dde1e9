public enum EnemyTheme
{
    Random,
    Minion_First,
    Minion_Second,
    Minion_Third,
    MiniBoss,
    Boss
}
