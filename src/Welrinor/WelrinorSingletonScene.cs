using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The active object of a type in the loaded scene, looked up on use and forgotten with the scene.
    /// </summary>
    public class WelrinorSingletonScene<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static bool HasInstance
        {
            get { return Instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
