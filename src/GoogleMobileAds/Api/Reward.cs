namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Represents a video reward.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets or sets the reward type, for example, "coins".
        /// </summary>
        /// <value>The reward type name.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the amount of the reward that should be given.
        /// </summary>
        /// <value>The reward amount.</value>
        public double Amount { get; set; }
    }
}
