using System;
using System.Collections.Generic;
using System.Threading;
using Dortavex;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The interstitial's canvas as the editor wires it: the ad's image, which a tap clicks through,
/// and the close button with its label.
/// </summary>
public class AdScene {

    public readonly InterstitialAd ad;
    public readonly Button adButton;
    public readonly Button closeButton;
    public readonly AdLog log = new AdLog();

    public AdScene() {
        var canvas = new GameObject("Interstitial Ad");
        canvas.SetActive(false);
        canvas.AddComponent<Animator>();
        ad = canvas.AddComponent<InterstitialAd>();
        ad.SetListener(log);
        var media = new GameObject("Ad Media");
        media.transform.parent = canvas.transform;
        Engine.Set(ad, "adMedia", media.AddComponent<RawImage>());
        adButton = media.AddComponent<Button>();
        adButton.onClick.AddListener(ad.AdClick);
        var close = new GameObject("Close");
        close.transform.parent = canvas.transform;
        closeButton = close.AddComponent<Button>();
        Engine.Set(ad, "btClose", closeButton);
        var label = new GameObject("Label");
        label.transform.parent = close.transform;
        label.AddComponent<CanvasRenderer>();
        label.AddComponent<Text>();
        canvas.SetActive(true);
        Engine.Step(0.02f);
    }

    /// <summary>
    /// Runs frames until the listener is told that the ad loaded or failed, for ten seconds at most.
    /// </summary>
    public void WaitForLoad() {
        for (int i = 0; i < 1000 && !log.calls.Exists(c => c == "onAdLoaded" || c.StartsWith("onAdFailedToLoad")); i++) {
            Thread.Sleep(10);
            Engine.Step(0.02f);
        }
    }
}

/// <summary>
/// Prints and keeps each call of the listener.
/// </summary>
public class AdLog : AdListener {

    public readonly List<string> calls = new List<string>();

    void Tell(string call) {
        calls.Add(call);
        Console.WriteLine("Listener: " + call);
    }

    public void onAdClosed() { Tell("onAdClosed"); }

    public void onAdFailedToLoad(string mess) { Tell("onAdFailedToLoad " + mess); }

    public void onAdLoaded() { Tell("onAdLoaded"); }

    public void onAdOpened() { Tell("onAdOpened"); }

    public void onAdStart() { Tell("onAdStart"); }
}
