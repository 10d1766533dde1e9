using UnityEngine;

namespace Welrinor
{
    public static class WelrinorUILib
    {
        /// <summary>
        /// The screen's long side over its short side: below, at, or above a 16:9 phone's.
        /// </summary>
        public enum ARRange
        {
            LESS_IPHONE,
            IPHONE,
            MORE_IPHONE,
        }

        private const float IPHONE_RATIO = 16f / 9f;
        private const float IPHONE_X_RATIO = 2.16f;
        private const float LOW_RESOLUTION = 1280f;

        private static float Ratio
        {
            get { return (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height); }
        }

        public static ARRange ScreenAspectRatio
        {
            get { return Ratio < IPHONE_RATIO - 0.01f ? ARRange.LESS_IPHONE : Ratio > IPHONE_RATIO + 0.01f ? ARRange.MORE_IPHONE : ARRange.IPHONE; }
        }

        /// <summary>
        /// A tall notched phone screen (19.5:9).
        /// </summary>
        public static bool IsIphoneX()
        {
            return Ratio >= IPHONE_X_RATIO;
        }

        public static Sprite ToSprite(this Texture2D texture)
        {
            return SpriteFromTexture2d(texture);
        }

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
