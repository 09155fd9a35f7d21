/*
 * Requests one ad from the ad server over HTTP and passes the parsed result to a callback supplied
 * by the caller. Send builds a path-style URI from the request's keys and screen orientation and
 * starts an uncached BestHTTP request. OnRequestFinished later turns the JSON reply into a status,
 * a message and an optional Ad, then invokes CallBack.
 */
using System;
using UnityEngine;

using BestHTTP;
using LitJson;

namespace Dortavex {
    public class AdLoader {

        public AdLoader(OnAdRequestDone CallBack) {
            this.CallBack = CallBack;
        }

        public OnAdRequestDone CallBack { get; set; }

        /// <summary>
        /// This is static, so every loader shares it, and BuildUri appends "/v2/ad/show" to it.
        /// </summary>
        public static string serverAddress { get; set; } = "http://api2.adserver.example";

        public void Send(AdRequest ar) {
            Uri uri = this.BuildUri(ar);
            // This sets a BestHTTP static, so the 30-second connect timeout applies to every
            // request, not just this one.
            HTTPManager.ConnectTimeout  = TimeSpan.FromSeconds(30);
            HTTPRequest request = new HTTPRequest(uri, this.OnRequestFinished);
            request.DisableCache = true;
            request.Send();
            Debug.Log("Request start: " + request.CurrentUri);
        }
        
        public void OnRequestFinished(HTTPRequest request, HTTPResponse response) {
            // A missing or unsuccessful response is reported as status 1 with message
            // "request_fail" and a null ad.
            if (response == null || !response.IsSuccess) {
                this.CallBack(1, "request_fail", null);
                return;
            }
            Debug.Log("Response Ad: " + response.DataAsText);
            JsonData json = JsonMapper.ToObject(response.DataAsText);
            int status = (int)json["status"];
            string message = (string)json["message"];
            JsonData array = json["data"];
            Ad ad = null;
            // Only status 0 produces an Ad; any other status forwards the server's message with a
            // null ad.
            if (status == 0) {
                ad = Ad.JsonToAd(array);
            }
             
            this.CallBack(status, message, ad);
        }

        /// <summary>
        /// For example, sdkKey "k1", clientKey "c1" and Portrait give serverAddress +
        /// "/v2/ad/show/k1/c1/Portrait". Null or empty keys fall back to the literal "sdkKey" or
        /// "clientKey", and a null request also uses Portrait.
        /// </summary>
        private Uri BuildUri(AdRequest ar) {
            string sdkKey = "sdkKey";
            string clientkey = "clientKey";
            string screemMode = ScreenOrientation.Portrait.ToString();

            if (ar != null) {
                if (ar.clientKey != null && ar.clientKey.Length > 0) {
                    clientkey = ar.clientKey;
                }
                if (ar.sdkKey != null && ar.sdkKey.Length > 0) {
                    sdkKey = ar.sdkKey;
                }
                screemMode = ar.scrOrient.ToString();
            }
    
            string baseUrl = serverAddress + "/v2/ad/show";
            string strUri = "/" + sdkKey + "/" + clientkey + "/" + screemMode;
            return new Uri(baseUrl + strUri);
        }
    }
}
