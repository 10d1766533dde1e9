    /*
     * Holds the Dalmelix API settings in a ScriptableObject that is loaded on first use and shared
     * as one instance. Static getters read the game id, API key and flags through Instance. The id
     * and key getters first run CheckData, which logs a warning at most once per run when either
     * value is empty. Setters write to the shared instance and then call DirtyEditor.
     */
    using Welrinor.Dalmelix.API;
    using System;
    using UnityEngine;

    namespace Welrinor.Dalmelix
    {
        public class DalmelixAPISetting : ScriptableObject
        {
            private const string settingAssetName = "DalmelixAPISetting";

            private const string settingPath = "DalmelixAPI/Setting/Resources";
            private const string settingAssetExtension = ".asset";

            private const string validationWarning = "Dalmelix: Please set all data in Windows-> Dalmelix API -> Setting";

            private static DalmelixAPISetting instance;

            [SerializeField]
            public bool isLoggingEnabled;

            [SerializeField]
            public bool isTest;

            [SerializeField]
            public string gameId = string.Empty;

            [SerializeField]
            public string apiKey = string.Empty;

            /// <summary>
            /// Where the backend's functions are called: the function's name is added to it.
            /// </summary>
            [SerializeField]
            public string endpoint = string.Empty;

            public static DalmelixAPISetting Instance
            {
                get
                {
                    // The asset is looked up by name in the Resources folders. If it is missing or
                    // of another type, a blank in-memory instance with an empty id and key is
                    // created instead and cached for later calls.
                    if (instance == null)
                    {
                        instance = Resources.Load(settingAssetName) as DalmelixAPISetting;

                        if (instance == null)
                        {
                            instance = ScriptableObject.CreateInstance<DalmelixAPISetting>();
                        }
                    }
                    return instance;
                }
            }

            public void SetGameId(string id)
            {
                // These are instance methods, but they change Instance rather than this, so
                // calling them on any other DalmelixAPISetting object still edits the shared
                // settings. The value is written only when it differs.
                if (!Instance.gameId.Equals(id))
                {
                    Instance.gameId = id;

                    DirtyEditor();
                }
            }

            public static string getGameId()
            {
                CheckData();
                return Instance.gameId;
            }

            public void SetAPIKey(string apiKey)
            {
                if (!Instance.apiKey.Equals(apiKey))
                {
                    Instance.apiKey = apiKey;

                    DirtyEditor();
                }            
            }

            public static string getAPIKey()
            {
                CheckData();
                return Instance.apiKey;
            }
            
            public static void enableLogging(bool enabled)
            {
                Instance.isLoggingEnabled = enabled;
                DirtyEditor();
            }

            public static bool isLogging()
            {
                return Instance.isLoggingEnabled;
            }

            public static  void enableTesting(bool enabled)
            {
                Instance.isTest = enabled;
                DirtyEditor();
            }

            public static bool isTesting()
            {
                return Instance.isTest;
            }


            private static void DirtyEditor()
            {

            }


            /// <summary>
            /// Nothing here clears this flag, so the warning appears at most once per run, even
            /// after resetSettings empties the values.
            /// </summary>
            private static bool credentialsWarning = false;

            private static void CheckData()
            {
                if (!credentialsWarning)
                {
                    if (string.IsNullOrEmpty(Instance.gameId) || string.IsNullOrEmpty(Instance.apiKey))
                    {
                        credentialsWarning = true;

                        Debug.LogWarning(validationWarning);
                    }
                }
            }
        /// <summary>
        /// Clears only gameId and apiKey; the logging and test flags and the endpoint keep their
        /// values.
        /// </summary>
        public static void resetSettings()
        {
            Instance.gameId = string.Empty;
            Instance.apiKey = string.Empty;
        }
    }
}
