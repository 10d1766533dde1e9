using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The player's settings, read from the prefs when the manager starts.
    /// </summary>
    public class WelrinorSetting : WelrinorSingleton<WelrinorSetting>
    {
        private const string USER_SETTING_KEY = "UserSetting";

        public class UserSetting
        {
            public bool animalOn = true;
        }

        public UserSetting userSetting;

        public static bool HasUserSetting
        {
            get { return HasInstance && Instance.userSetting != null; }
        }

        protected override void Awake()
        {
            base.Awake();
            userSetting = PlayerPrefs.HasKey(USER_SETTING_KEY)
                ? WelrinorJsonConvert.Deserialize<UserSetting>(PlayerPrefs.GetString(USER_SETTING_KEY))
                : new UserSetting();
        }
    }
}
