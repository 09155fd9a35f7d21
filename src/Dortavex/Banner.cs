/*
 * Abstract base for banner ads, sharing the Ad contract with interstitials.
 */
namespace Dortavex {
    abstract class Banner : Ad {
        public Banner() {}
    }
}
