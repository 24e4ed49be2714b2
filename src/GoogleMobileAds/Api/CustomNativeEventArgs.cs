using System;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Event args passed when CustomNativeTemplateAd has been received.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs {
        /// <summary>
        /// Ad loaded.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }

}
