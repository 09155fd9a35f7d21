/*
 * Text banner ad whose media URI is parsed from its icon URL; its headline and text properties are
 * private here.
 */
using System;

namespace Dortavex {
    class TextBanner : Banner {

        public TextBanner() {}

        private string headLine { get; set; }
        private string shortText { get; set; }
        private string longText { get; set; }
        public string iconUrl { get; set; }

        override public Uri getMediaUri() {
            return new Uri(this.iconUrl);
        }
    }
}
