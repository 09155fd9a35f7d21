namespace Dortavex {
    public delegate void OnAdRequestDone(int code, string mess, Ad ad);
}
