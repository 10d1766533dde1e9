/// <summary>
/// The enemy dragon. Random is 0; each dragon's value minus one is its index in the per-dragon
/// arrays (SpineLoader).
/// </summary>
public enum EnemyTheme
{
    Random,
    Minion_First,
    Minion_Second,
    Minion_Third,
    MiniBoss,
    Boss,
}
