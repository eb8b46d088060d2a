using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event data for an ad that failed to load; Message carries the error text.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the Error message of the event.
        /// </summary>
        public string Message { get; set; }
    }
}
