using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Gives the game scene's backgrounds and music by name, from Resources/GameBg and
    /// Resources/GameMusic.
    /// </summary>
    public class WelrinorAssetBundleManager : WelrinorSingleton<WelrinorAssetBundleManager>
    {
        public Sprite GetGameBg(string name)
        {
            return WelrinorSingleton<ResourceLoader>.Instance.GetSprite("GameBg/" + name, true);
        }

        public AudioClip GetGameMusic(string name)
        {
            return Resources.Load<AudioClip>("GameMusic/" + name);
        }
    }
}
