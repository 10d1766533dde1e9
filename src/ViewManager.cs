using DG.Tweening;
using Welrinor;
using UnityEngine;

/// <summary>
/// Holds the map button theme sets and the looping game views.
/// </summary>
public class ViewManager : WelrinorSingletonSafe<ViewManager>
{   
    public SpriteLoader.LevelButtonThemeSet[] mapButtonThemeSet;

    [Header("Looping Views")]
    public GameViewLoop[] gameViewsLoop;
}
