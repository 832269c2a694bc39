using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Argument passed to ad failed to load event handlers.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }
    }
}
