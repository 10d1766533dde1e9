using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The device's ids: its unique id, and the advertiser id once the device has given it.
    /// </summary>
    public class WelrinorIdentifiers : WelrinorSingleton<WelrinorIdentifiers>
    {
        public string WelrinorAdvertiserId { get; private set; }

        public bool HasAdvId
        {
            get { return !string.IsNullOrEmpty(WelrinorAdvertiserId); }
        }

        public string DeviceId
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        protected override void Awake()
        {
            base.Awake();
            Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
            {
                WelrinorAdvertiserId = advertisingId;
            });
        }
    }
}
