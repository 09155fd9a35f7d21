namespace Dortavex {
    public interface AdListener {
        void onAdClosed();

        void onAdFailedToLoad(string mess);

        void onAdLoaded();

        void onAdOpened();

        void onAdStart();
    }
}
