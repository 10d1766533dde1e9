using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// A scene's one object of a type. It is never created on use: Instance is the object that woke
    /// last, or the one the scene holds even while inactive, or null.
    /// </summary>
    public class WelrinorSingletonSafe<T> : MonoBehaviour where T : MonoBehaviour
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
                    instance = FindObjectOfType<T>(true);
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }
}
