namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Custom native event arguments used by the Native Custom Template Ad.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the custom native template ad.
        /// </summary>
        /// <value>The native ad.</value>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
