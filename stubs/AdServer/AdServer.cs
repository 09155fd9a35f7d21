// Stand-in for the ad service that AdLoader asks (no such server can be reached from here), on
// 127.0.0.1 at the port it is given. /v2/ad/show/{sdkKey}/{clientKey}/{orientation} answers an image
// interstitial whose image, a blank placeholder PNG sized by the orientation, it serves at
// /image/{orientation}.png; a request with AdLoader's default "sdkKey" is refused; other paths get 404.
using System;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Threading;
using StbImageWriteSharp;

public class AdServer {

	readonly HttpListener listener = new HttpListener ();

	public AdServer (int port) {
		listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
	}

	public static void Main (string[] args) {
		var server = new AdServer (int.Parse (args[0]));
		server.listener.Start ();
		Console.WriteLine ("Ad server stand-in on 127.0.0.1:" + args[0]);
		server.Serve ();
	}

	public void Start () {
		listener.Start ();
		new Thread (Serve) { IsBackground = true }.Start ();
	}

	void Serve () {
		while (true) {
			HttpListenerContext context = listener.GetContext ();
			string[] parts = context.Request.Url.AbsolutePath.Trim ('/').Split ('/');
			byte[] body;
			if (parts.Length == 6 && string.Join ("/", parts, 0, 3) == "v2/ad/show") {
				body = JsonSerializer.SerializeToUtf8Bytes (Show (parts[3], parts[5], "http://" + context.Request.Url.Authority));
			} else if (parts.Length == 2 && parts[0] == "image" && parts[1].EndsWith (".png")) {
				int[] size = Size (parts[1].Replace (".png", ""));
				body = Placeholder (size[0], size[1]);
			} else {
				context.Response.StatusCode = 404;
				body = new byte[0];
			}
			context.Response.OutputStream.Write (body);
			context.Response.Close ();
		}
	}

	static object Show (string sdkKey, string orientation, string address) {
		if (sdkKey == "sdkKey") {
			return new { status = 2, message = "refused: the request carries no sdk key of its own", data = (object)null };
		}
		int[] size = Size (orientation);
		return new {
			status = 0,
			message = "ok",
			data = new {
				type = 2, // AdType.ImageInterstitial
				destination = "https://www.example.com/landing",
				width = size[0],
				height = size[1],
				imageUrl = address + "/image/" + orientation + ".png"
			}
		};
	}

	// Width and height of the image for the orientation.
	static int[] Size (string orientation) {
		return orientation == "Portrait" ? new[] { 320, 480 } : new[] { 480, 320 };
	}

	static byte[] Placeholder (int width, int height) {
		var stream = new MemoryStream ();
		new ImageWriter ().WritePng (new byte[width * height * 4], width, height, ColorComponents.RedGreenBlueAlpha, stream);
		return stream.ToArray ();
	}
}
