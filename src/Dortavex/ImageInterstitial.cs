/*
 * Interstitial ad whose media URI is parsed from its image URL.
 */
using System;
namespace Dortavex {
    class ImageInterstitial : Interstitial {

        public ImageInterstitial() {}

        public string imageUrl { get; set;}

        override public Uri getMediaUri() {
            // Throws when imageUrl is null or not an absolute URI.
            return new Uri(this.imageUrl);
        }
    }
}
