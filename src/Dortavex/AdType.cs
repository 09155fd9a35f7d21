namespace Dortavex {
    public enum AdType {
        ImageBanner,
        TextBanner,
        ImageInterstitial,
        TextInterstitial,
        VideoInterstitial
    }
}
