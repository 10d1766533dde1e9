using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;

/// <summary>
/// A currency balance kept in ObscuredPrefs; every change raises NumCoinsChanged.
/// </summary>
public class BaseCoinManager : WelrinorSingleton<CoinManager>
{
    public event Action NumCoinsChanged = delegate { };

    protected virtual string PrefKey
    {
        get { return "Coins"; }
    }

    public int GetCoins()
    {
        return ObscuredPrefs.GetInt(PrefKey, 0);
    }

    /// <summary>
    /// Adds to the balance; a negative amount spends. The balance never drops below zero.
    /// </summary>
    public void Add(int amount)
    {
        ObscuredPrefs.SetInt(PrefKey, Mathf.Max(0, GetCoins() + amount));
        NumCoinsChanged();
    }
}
