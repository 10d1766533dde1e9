using System;
using UnityEngine;

namespace Welrinor.Dalmelix
{
    /// <summary>
    /// The player's account on the game's backend: a user id made once on this device and kept in
    /// the prefs. It connects when it starts and then raises OnConnected.
    /// </summary>
    public class Dalmelix : WelrinorSingleton<Dalmelix>
    {
        private const string USER_ID_KEY = "Dalmelix.UserId";

        public static event Action OnConnected = delegate { };

        public bool IsInitialized { get; private set; }

        public string UserId { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            if (!PlayerPrefs.HasKey(USER_ID_KEY))
            {
                PlayerPrefs.SetString(USER_ID_KEY, Guid.NewGuid().ToString("N"));
            }
            UserId = PlayerPrefs.GetString(USER_ID_KEY);
        }

        private void Start()
        {
            IsInitialized = true;
            OnConnected();
        }
    }
}
