using UnityEngine;

namespace Welrinor
{
    public static class WelrinorUILib
    {
        private const float LOW_RESOLUTION = 1280f;
        private const float HIGH_RESOLUTION = 2560f;

        /// <summary>
        /// Where the screen's long side lies between a low and a high resolution device: 0 at 1280
        /// pixels or fewer, 1 at 2560 or more.
        /// </summary>
        public static float GetMyLerpResolution()
        {
            return Mathf.InverseLerp(LOW_RESOLUTION, HIGH_RESOLUTION, Mathf.Max(Screen.width, Screen.height));
        }

        public static Sprite SpriteFromTexture2d(Texture2D texture)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// The value for this screen between the low (a) and the high (b) resolution one.
        /// </summary>
        public static float LerpResolution(float a, float b)
        {
            return Mathf.Lerp(a, b, GetMyLerpResolution());
        }
    }
}
