using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// The scene's shared sprites.
/// </summary>
public class SpriteLoader : WelrinorSingletonSafe<SpriteLoader>
{
    [Serializable]
    public class Others
    {
        public Sprite comingSoon;
    }

    public Others others = new Others();
    public Sprite iconStarPopUp;
}
