namespace GoogleMobileAds.Api {
    using System;

    /// <summary>
    ///  Class used to provide information in Google Mobile Ads failed
    ///  to load events.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
