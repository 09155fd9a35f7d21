/*
 * Starts a BestHTTP request for a media URI and passes the response to the caller's callback.
 */
using System;
using UnityEngine;

using BestHTTP;

namespace Dortavex {
    public class WWWTexture2DLoader {

        public WWWTexture2DLoader() {
        }

        public void LoadTexture(Uri uri, OnRequestFinishedDelegate callback) {
            // Sets the static connect timeout, so it applies to all later requests and not only to
            // this one.
            HTTPManager.ConnectTimeout  = TimeSpan.FromSeconds(30);
            HTTPRequest request = new HTTPRequest(uri, callback);
            // Allows cached responses.
            request.DisableCache = false;
            request.Send();
        }
        
    }
}
