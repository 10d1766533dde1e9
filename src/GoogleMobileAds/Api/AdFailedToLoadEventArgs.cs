/*
 * Event data holding a single settable text message for handlers.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Null until a value is assigned.
        /// </summary>
        public string Message { get; set; }
    }
}
