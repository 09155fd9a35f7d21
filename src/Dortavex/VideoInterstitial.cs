using System;

namespace Dortavex {
    /// <summary>
    /// Interstitial ad whose media URI is parsed from its video URL.
    /// </summary>
    class VideoInterstitial : Interstitial {

        public VideoInterstitial() {}

        public string videoUrl { get; set; }

        override public Uri getMediaUri() {
            // Throws when videoUrl is null or not an absolute URI.
            return new Uri(this.videoUrl);
        }
    }
}
