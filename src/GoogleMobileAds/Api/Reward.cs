using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args passed in when the user should be rewarded for watching a video.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Reward type.
        /// </summary>
        public String Type { get; set; }

        /// <summary>
        /// Reward amount.
        /// </summary>
        public double Amount { get; set; }
    }
}
