using System;

namespace Dortavex {
    /// <summary>
    /// Interstitial ad with public headline and text properties; its media URI is parsed from the
    /// icon URL.
    /// </summary>
    class TextInterstitial : Interstitial {

        public TextInterstitial() {}

        public string headLine { get; set; }
        public string shortText { get; set; }
        public string longText { get; set; }
        public string iconUrl { get; set; }

        override public Uri getMediaUri() {
            return new Uri(this.iconUrl);
        }
    }
}
