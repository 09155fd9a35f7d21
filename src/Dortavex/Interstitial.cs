/*
 * Abstract base for interstitial ads, sharing the Ad contract with banners.
 */
namespace Dortavex {
    public abstract class Interstitial : Ad {
        public Interstitial () {}
    }
}
