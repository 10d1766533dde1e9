using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// App-wide manager: one per type, created on first use when no scene holds it, and kept across
    /// scene loads. It saves when the app pauses or quits, and refreshes when the app resumes.
    /// </summary>
    public class WelrinorSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            // A second copy, e.g. one placed in a scene that loads again, leaves the first in charge.
            if (instance != null && instance != this)
            {
                Destroy(this);
                return;
            }
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Save();
            }
            else
            {
                RefreshPause();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
            AppIsQuiting();
        }

        /// <summary>
        /// Writes the prefs to disk; managers add their own data first.
        /// </summary>
        protected virtual void Save()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Runs when the app comes back from pause.
        /// </summary>
        protected virtual void RefreshPause()
        {
        }

        /// <summary>
        /// Runs when the app quits, after Save.
        /// </summary>
        protected virtual void AppIsQuiting()
        {
        }
    }
}
