/*
 * Names the game's three scenes by build index and tells which one is active by comparing
 * SceneManager's active scene index with them.
 */
using UnityEngine.SceneManagement;

namespace Welrinor
{
    public static class Constants
    {
        /// <summary>
        /// The scenes, by build index.
        /// </summary>
        public static class Levels
        {
            /// <summary>
            /// These values must match the scene order in Unity's build settings, since IsMap and
            /// IsGame compare against buildIndex.
            /// </summary>
            public const int BOOT = 0;
            public const int MAP = 1;
            public const int GAME = 2;

            public static bool IsMap()
            {
                return SceneManager.GetActiveScene().buildIndex == MAP;
            }

            public static bool IsGame()
            {
                return SceneManager.GetActiveScene().buildIndex == GAME;
            }

            /// <summary>
            /// The world map is the menu.
            /// </summary>
            public static int MenuScene()
            {
                return MAP;
            }
        }
    }
}
