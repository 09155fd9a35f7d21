// Stand-in for the BestHTTP library (no registry serves it): a GET made for real with HttpClient,
// bounded by HTTPManager.ConnectTimeout; the callback gets the response, or null when no answer came.
using System;
using System.Net.Http;

namespace BestHTTP {

	public delegate void OnRequestFinishedDelegate (HTTPRequest originalRequest, HTTPResponse response);

	public static class HTTPManager {
		public static TimeSpan ConnectTimeout = TimeSpan.FromSeconds (20);
	}

	public class HTTPRequest {
		readonly OnRequestFinishedDelegate callback;

		public HTTPRequest (Uri uri, OnRequestFinishedDelegate callback) {
			CurrentUri = uri;
			this.callback = callback;
		}

		public Uri CurrentUri { get; private set; }
		public bool DisableCache { get; set; }

		/// <summary>
		/// Makes the request and calls back before it returns.
		/// </summary>
		public void Send () {
			HTTPResponse response = null;
			try {
				using (var client = new HttpClient (new SocketsHttpHandler { ConnectTimeout = HTTPManager.ConnectTimeout }) { Timeout = HTTPManager.ConnectTimeout }) {
					var message = new HttpRequestMessage (HttpMethod.Get, CurrentUri);
					if (DisableCache) {
						message.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };
					}
					HttpResponseMessage answer = client.Send (message);
					response = new HTTPResponse { IsSuccess = answer.IsSuccessStatusCode, DataAsText = answer.Content.ReadAsStringAsync ().Result };
				}
			} catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException) {
			}
			callback (this, response);
		}
	}

	public class HTTPResponse {
		public bool IsSuccess { get; internal set; }
		public string DataAsText { get; internal set; }
	}
}
