using System;

namespace Welrinor
{
    /// <summary>
    /// Another app of the studio, as the cross-promo shows it.
    /// </summary>
    [Serializable]
    public class PromoApp
    {
        public string name;
        public string description;
        public string package;
        public string amazonPackage;
        public string[] interstitialUrls;
    }
}
