using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Loads sprites from Resources, keeping the ones asked to be cached.
    /// </summary>
    public class ResourceLoader : WelrinorSingleton<ResourceLoader>
    {
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// The prefab or asset at the path.
        /// </summary>
        public Object GetObj(string path)
        {
            return Resources.Load(path);
        }

        public Sprite GetSprite(string path, bool cache)
        {
            Sprite sprite;
            if (sprites.TryGetValue(path, out sprite))
            {
                return sprite;
            }
            sprite = Resources.Load<Sprite>(path);
            if (cache)
            {
                sprites[path] = sprite;
            }
            return sprite;
        }
    }
}
