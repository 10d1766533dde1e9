/// <summary>
/// What a rescued bird does once released: lands and stays, flies off screen, or attacks the dragon.
/// </summary>
public enum BabyBirdType
{
    Landing_Bird,
    Fly_Away_Bird,
    Attacking_Bird,
}
