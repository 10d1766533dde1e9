using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;

/// <summary>
/// The player's items: gems (the CoinManager balance) and lives, kept in ObscuredPrefs.
/// </summary>
public class ItemManager : WelrinorSingleton<ItemManager>
{
    private const string LIVES_KEY = "ItemManager.Lives";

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
