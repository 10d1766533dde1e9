using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// The backend's leaderboard canvas: the player's photo, and whether it came from Facebook.
/// </summary>
public class DalmelixLBCanvas : WelrinorSingleton<DalmelixLBCanvas>
{
    public static event Action DataRefreshed = delegate { };

    public Texture2D MyPhoto;
    public bool IsFbPhoto;
}
