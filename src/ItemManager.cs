using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;

/// <summary>
/// The player's items: gems (the CoinManager balance) and lives, kept in ObscuredPrefs.
/// </summary>
public class ItemManager : WelrinorSingleton<ItemManager>
{
    private const string LIVES_KEY = "ItemManager.Lives";
    private const string SPINS_KEY = "ItemManager.Spins";

    public static event System.Action SpinsChanged = delegate { };

    /// <summary>The spin-wheel spins the player holds.</summary>
    public static int Spins
    {
        get { return ObscuredPrefs.GetInt(SPINS_KEY, 0); }
    }

    /// <summary>
    /// The daily free spin is given only to a player who holds none.
    /// </summary>
    public bool CanRewardSpinWheel()
    {
        return Spins == 0;
    }

    public void AddSpin(int count, bool notify)
    {
        ObscuredPrefs.SetInt(SPINS_KEY, Spins + count);
        if (notify)
        {
            SpinsChanged();
        }
    }

    public static int Gems
    {
        get { return CoinManager.Instance.GetCoins(); }
    }

    public static int CapOfLife
    {
        get { return AppConfig.INITIAL_LIFE_CAP; }
    }

    /// <summary>
    /// A new player starts with full lives.
    /// </summary>
    public static int Lives
    {
        get { return ObscuredPrefs.GetInt(LIVES_KEY, CapOfLife); }
    }

    public void AddLives(int count)
    {
        ObscuredPrefs.SetInt(LIVES_KEY, Lives + count);
    }

    /// <summary>
    /// Spends the gems only when the player has them all.
    /// </summary>
    public bool TrySpendGems(int amount, ReasonLabel reason)
    {
        if (Gems < amount)
        {
            Debug.Log("Not enough gems for " + reason + ": " + Gems + " of " + amount);
            return false;
        }
        CoinManager.Instance.Add(-amount);
        Debug.Log("Spent " + amount + " gems on " + reason);
        return true;
    }
}
