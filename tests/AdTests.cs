using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using BestHTTP;
using Dortavex;
using StandIn;
using UnityEngine.UI;
using Xunit;

public class AdTests {

    static readonly string server = StartServer();
    readonly AdScene scene;

    /// <summary>
    /// xUnit makes an instance per test, so this runs before each one and undoes any serverAddress
    /// change.
    /// </summary>
    public AdTests() {
        StandIn.Engine.Clear();
        AdLoader.serverAddress = server;
        scene = new AdScene();
    }

    static string StartServer() {
        int port = FreePort();
        new AdServer(port).Start();
        return "http://127.0.0.1:" + port;
    }

    /// <summary>
    /// Port 0 lets the system pick an unused port, which is released at once, either for the server
    /// or to be left unserved.
    /// </summary>
    static int FreePort() {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// SetOut is process-wide and not undone, so the writer gets everything printed after the call.
    /// </summary>
    static StringWriter CaptureOutput() {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    [Fact]
    public void InterstitialAdLoadsShowsClosesAndClicksThrough() {
        scene.ad.LoadAd(new AdRequest { sdkKey = "game" });
        scene.WaitForLoad();
        RawImage media = (RawImage)Engine.Get(scene.ad, "adMedia");
        Assert.Equal(480, media.texture.width);
        Assert.True(scene.ad.GetComponent<UnityEngine.Animator>().bools["isShow"]);
        scene.ad.ShowAd();
        Assert.True(media.enabled && scene.closeButton.enabled);
        Assert.Equal(1f, scene.closeButton.GetComponentInChildren<CanvasRenderer>().alpha);
        Engine.Tap(scene.closeButton);
        Assert.False(media.enabled);
        scene.ad.ShowAd();
        StringWriter output = CaptureOutput();
        Engine.Tap(scene.adButton);
        Assert.Contains("OpenURL: https://www.example.com/landing", output.ToString());
        // The two entries after the first onAdClosed come from the second ShowAd and the tap on
        // the ad.
        Assert.Equal(new[] { "onAdStart", "onAdLoaded", "onAdOpened", "onAdClosed", "onAdFailedToLoad ad_is_loading", "onAdClosed" }, scene.log.calls);
    }

    [Fact]
    public void InterstitialAdTellsEachFailure() {
        scene.ad.ShowAd();
        scene.ad.LoadAd(new AdRequest());
        AdLoader.serverAddress = "http://127.0.0.1:" + FreePort();
        scene.ad.LoadAd(new AdRequest { sdkKey = "game" });
        // After onAdStart the failures follow the calls in order: show before loading, load
        // without an sdk key, and load from a port with no server.
        Assert.Equal(new[] { "onAdStart", "onAdFailedToLoad ad_load_fail", "onAdFailedToLoad refused: the request carries no sdk key of its own", "onAdFailedToLoad request_fail" }, scene.log.calls);

        var missingMedia = new AdScene();
        // Invoking the non-public OnAdRequestDone with code 0, "ok" and a type 2 ad leaves only
        // the imageUrl download to fail, which is logged as request_fail.
        typeof(InterstitialAd).GetMethod("OnAdRequestDone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(missingMedia.ad, new object[] { 0, "ok", Ad.JsonToAd("{\"type\":2,\"imageUrl\":\"" + server + "/image/none\"}") });
        missingMedia.WaitForLoad();
        Assert.Equal(new[] { "onAdStart", "onAdFailedToLoad request_fail" }, missingMedia.log.calls);
    }

    [Fact]
    public void InterstitialAdSavesItsAdAndLoadsItBack() {
        scene.ad.LoadAd(new AdRequest { sdkKey = "game" });
        scene.WaitForLoad();
        scene.ad.SaveAdToExternalStorage();
        var stored = new AdScene();
        stored.ad.LoadAdFromExternalStorage();
        stored.ad.ShowAd();
        Assert.Equal(320, ((RawImage)Engine.Get(stored.ad, "adMedia")).texture.height);
        StringWriter output = CaptureOutput();
        Engine.Tap(stored.adButton);
        Assert.Contains("OpenURL: https://www.example.com/landing", output.ToString());
        Assert.Equal(new[] { "onAdStart", "onAdLoaded", "onAdOpened", "onAdClosed" }, stored.log.calls);
    }

    [Fact]
    public void AdLoaderAsksByKeysAndOrientationAndReportsAFailedRequest() {
        var results = new List<string>();
        var loader = new AdLoader((code, mess, ad) => results.Add(code + " " + mess + " " + ad?.getMediaUri()));
        StringWriter output = CaptureOutput();
        // The URLs are read from the console. The keys and orientation go under /v2/ad/show/, and
        // a null request yields one with the literal sdkKey and clientKey segments.
        loader.Send(new AdRequest { sdkKey = "game", clientKey = "player", scrOrient = ScreenOrientation.Portrait });
        loader.Send(null);
        AdLoader.serverAddress = "http://127.0.0.1:" + FreePort();
        loader.Send(null);
        Assert.Contains(server + "/v2/ad/show/game/player/Portrait", output.ToString());
        Assert.Contains(server + "/v2/ad/show/sdkKey/clientKey/Portrait", output.ToString());
        // Each entry is code, message and media URI. A null ad gives an empty URI through ?.,
        // hence the trailing spaces.
        Assert.Equal(new[] { "0 ok " + server + "/image/Portrait.png", "2 refused: the request carries no sdk key of its own ", "1 request_fail " }, results);
        Assert.Equal(new Uri(server + "/icon.png"), Ad.JsonToAd("{\"type\":1,\"iconUrl\":\"" + server + "/icon.png\"}").getMediaUri());
    }

    [Fact]
    public void WWWTexture2DLoaderHandsTheResponseToTheCallback() {
        var responses = new List<HTTPResponse>();
        var loader = new WWWTexture2DLoader();
        // responses is read with no waiting, so each callback runs before LoadTexture returns; the
        // failed path still gets a response.
        loader.LoadTexture(new Uri(server + "/image/Portrait.png"), (request, response) => responses.Add(response));
        loader.LoadTexture(new Uri(server + "/nothing"), (request, response) => responses.Add(response));
        Assert.True(responses[0].IsSuccess);
        Assert.Contains("PNG", responses[0].DataAsText);
        Assert.False(responses[1].IsSuccess);
    }
}
