/*
 * Fetches, caches and displays a full-screen interstitial image ad with a close button, reporting
 * each stage to an AdListener. LoadAd sends a request through AdLoader, and OnAdRequestDone stores
 * the returned Interstitial and starts a coroutine that downloads its media into the RawImage,
 * sets isLoaded and fires onAdLoaded. ShowAd displays the canvas only while isLoaded is true.
 * Start and CloseAd hide the canvas, which clears isLoaded, so a closed ad must be loaded again
 * before it can be shown. SaveAdToExternalStorage and LoadAdFromExternalStorage persist the ad's
 * JSON and a JPG of its image to two fixed files.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dortavex {
    public class InterstitialAd : MonoBehaviour {

        /// <summary>
        /// The constructor sets a DefaultAdListener, and SetListener ignores null, so callbacks
        /// always have a target.
        /// </summary>
        private AdListener Listener { get; set; }
        private Interstitial ad;

        [SerializeField]
        private RawImage adMedia;

        [SerializeField]
        private Button btClose;

        private Texture texture;
        /// <summary>
        /// This is true only after media has loaded; HideAdCanvas resets it.
        /// </summary>
        private bool isLoaded = false;

        public InterstitialAd() {
            Listener = new DefaultAdListener();
        }

        void Start() {
            Debug.Log("On Start");
            this.HideAdCanvas();
            this.btClose.onClick.AddListener(
                delegate() {
                        this.CloseAd();
                    }
                );

            Listener.onAdStart();
        }

        public void SetListener(AdListener listener) {
            if (listener != null) {
                Listener = listener;
            }
        }

        public void LoadAd(AdRequest request) {
            AdLoader loader = new AdLoader(new OnAdRequestDone(OnAdRequestDone));
            loader.Send(request);
        }

        public void SaveAdToExternalStorage() {
            // Video interstitials and ads without an image are skipped. The image is re-encoded as
            // JPG whatever format was downloaded.
            if (this.ad != null && this.ad.getAdType() != AdType.VideoInterstitial && this.adMedia.texture != null) {
                string text = Ad.ToJsonString(ad);
                byte[] dataImage = (this.adMedia.texture as Texture2D).EncodeToJPG();
                System.IO.File.WriteAllText(getAdPath(), text);
                System.IO.File.WriteAllBytes(getAdMediaPath(), dataImage);
            }
        }

        public void LoadAdFromExternalStorage() {
            try {
                string text = System.IO.File.ReadAllText(getAdPath());
                // If the saved JSON does not yield an Interstitial, ad is left null and nothing
                // else is loaded.
                this.ad = Ad.JsonToAd(text) as Interstitial;
                if (this.ad == null) {
                    return;
                }

                byte[] dataImage = System.IO.File.ReadAllBytes(getAdMediaPath());
                // The texture starts at the ad's stored size; LoadImage then replaces its size and
                // pixels with the decoded file.
                Texture2D texture = new Texture2D(ad.width, ad.height);
                texture.LoadImage(dataImage);
                this.adMedia.texture = texture;

                if (dataImage != null) {
                    this.isLoaded = true;
                    Listener.onAdLoaded();
                }
            }
            catch (FileNotFoundException e) {
                Debug.Log(e.ToString());
            }

        }

        public void AdClick() {
            // Closing first means onAdClosed fires before the destination URL opens.
            CloseAd();
            if (this.ad != null) {
        	    Application.OpenURL(this.ad.destination);
            }
        }

        /// <summary>
        /// Show ad to user.
        /// </summary>
        public void ShowAd() {
            // With no ad the failure is "ad_load_fail"; with an ad whose media is not loaded, or
            // was hidden since, it is "ad_is_loading".
            if (this.ad == null) {
                Listener.onAdFailedToLoad("ad_load_fail");
                return;
            }

            if (isLoaded) {
                this.ShowAdCanvas();
                Listener.onAdOpened();
            } else {
                Listener.onAdFailedToLoad("ad_is_loading");
            }
        }

        public void CloseAd() {
            this.HideAdCanvas();
            Listener.onAdClosed();
        }

        /// <summary>
        /// Shows the ad canvas.
        /// </summary>
        private void ShowAdCanvas() {
            Debug.Log("show Ad Canvas");
            this.adMedia.enabled = true;
            this.btClose.enabled = true;
            // The button's child graphic and label are shown and hidden through alpha and text
            // colour, mirroring HideAdCanvas.
            this.btClose.GetComponentInChildren<CanvasRenderer>().SetAlpha(1);
            this.btClose.GetComponentInChildren<Text>().color = Color.black;
        }

        /// <summary>
        /// Hides the ad canvas.
        /// </summary>
        private void HideAdCanvas() {
            Debug.Log("Hide Ad Canvas");
            // Because isLoaded is cleared here, ShowAd reports "ad_is_loading" after Start or a
            // close until media loads again.
            this.isLoaded = false;
            this.adMedia.enabled = false;
            this.btClose.enabled = false;
            this.btClose.GetComponentInChildren<CanvasRenderer>().SetAlpha(0);
            this.btClose.GetComponentInChildren<Text>().color = Color.clear;
        }
        /// <summary>
        /// Raises the ad request done event.
        /// </summary>
        private void OnAdRequestDone(int code, string mess, Ad ad) {
            Debug.Log("Code : " + code + " \n Mess: " + mess + " \n  Ad: " + ad);
            // A nonzero code comes from AdLoader, either 1 for a failed request or the server's
            // status, and its message is forwarded.
            if (code != 0) {
                Listener.onAdFailedToLoad(mess);
                return;
            }
            // The ad is kept so DownloadAdMedia can read its media URI and type.
            this.ad = (Interstitial)ad;
            LoadAdMedia();   
        }

        /// <summary>
        /// Download media ad.
        /// </summary>
        private void LoadAdMedia() {
            StartCoroutine(DownloadAdMedia());
        }

        private IEnumerator DownloadAdMedia() {
            WWW www = new WWW(ad.getMediaUri().AbsoluteUri);
            // The coroutine yields until the download finishes.
            while(!www.isDone) {
                yield return www;
            }
            if (www.error != null) {
                www.Dispose();
                Listener.onAdFailedToLoad("request_fail");
                yield break;
            }
            // Only non-video ads get a texture and set isLoaded; for a video interstitial
            // onAdLoaded still fires below, but isLoaded stays as it was.
            if (ad.getAdType() != AdType.VideoInterstitial) {
                adMedia.texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.ARGB32, false);
                isLoaded = true;
                www.LoadImageIntoTexture(adMedia.texture as Texture2D);
            }
            www.Dispose();
            www = null;
            // SetNativeSize sizes the RawImage to the new texture before the Animator's "isShow"
            // flag is set.
            this.adMedia.SetNativeSize();
            this.GetComponent<Animator>().SetBool("isShow", true);
            Listener.onAdLoaded();
        }

        /// <summary>
        /// Android uses persistentDataPath and other platforms use dataPath; this path differs from
        /// getAdPath only in its extension.
        /// </summary>
        private string getAdMediaPath() {
            if (Application.platform == RuntimePlatform.Android) {
                return Application.persistentDataPath + "\\Resources\\ixnenexInterstitial.image";
            } else {
                return Application.dataPath + "\\Resources\\ixnenexInterstitial.image";
            }
        }

        private string getAdPath() {
            if (Application.platform == RuntimePlatform.Android) {
                return Application.persistentDataPath + "\\Resources\\ixnenexInterstitial.ad";
            } else {
                return Application.dataPath + "\\Resources\\ixnenexInterstitial.ad";
            }
        }
    }
}
