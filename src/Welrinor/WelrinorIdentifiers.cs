using System.Globalization;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The device's ids and locale: its unique id, and the advertiser id once the device has given
    /// it. Original advertising, vendor and Android ids come from the device's services, which have
    /// none to give here.
    /// </summary>
    public class WelrinorIdentifiers : WelrinorSingleton<WelrinorIdentifiers>
    {
        public class Locale
        {
            public string CountryCode;
        }

        public string WelrinorAdvertiserId { get; private set; }
        public string OrigAdvertiserId = string.Empty;
        public string IosVendorId = string.Empty;
        public string AndroidId = string.Empty;

        /// <summary>
        /// The device's country, or null when the device names none.
        /// </summary>
        public Locale UserLocale
        {
            get
            {
                RegionInfo region = CultureInfo.CurrentCulture.Name.Length == 0 ? null : new RegionInfo(CultureInfo.CurrentCulture.Name);
                return region == null ? null : new Locale { CountryCode = region.TwoLetterISORegionName.ToLowerInvariant() };
            }
        }

        public string GetIdentifier()
        {
            return Application.identifier;
        }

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
