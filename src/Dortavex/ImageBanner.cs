/*
 * Banner ad whose media URI is parsed from its image URL.
 */
using System;
namespace Dortavex {
    class ImageBanner : Banner {

        public ImageBanner() {}

        public string imageUrl  { get; set;}

        override public Uri getMediaUri() {
            // Throws when imageUrl is null or not an absolute URI.
            return new Uri(this.imageUrl);
        }
    }
}
