/*
 * AdListener whose explicit interface methods ignore every ad event, including the load failure
 * message.
 */
namespace Dortavex {
    public class DefaultAdListener : AdListener {
        void AdListener.onAdClosed() {}

        void AdListener.onAdFailedToLoad(string mess) {}

        void AdListener.onAdLoaded() {}

        void AdListener.onAdOpened() {}

        void AdListener.onAdStart() {}
    }
}
