using System.Globalization;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The device's ids and locale. Advertising and vendor ids come from the device's services,
    /// which have none to give here.
    /// </summary>
    public class WelrinorIdentifiers : WelrinorSingleton<WelrinorIdentifiers>
    {
        public class Locale
        {
            public string CountryCode;
        }

        public string WelrinorAdvertiserId = string.Empty;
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
    }
}
