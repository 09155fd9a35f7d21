namespace Dortavex {
    public enum ScreenOrientation {
        Portrait,
        Lanscape
    }
}
