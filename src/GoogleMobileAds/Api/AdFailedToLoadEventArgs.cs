using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args passed in an ad failed to load event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// A description of the error that occured.
        /// </summary>
        public String Message { get; set; }
    }
}
