// Stand-in for the engine's application, screen, download, texture and UI members that the ad client
// calls (namespaces UnityEngine and UnityEngine.UI). Images are decoded and encoded for real through
// StbImageSharp and StbImageWriteSharp; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory + "Assets"; } }
		public static string persistentDataPath { get { return AppContext.BaseDirectory + "Persistent"; } }

		/// <summary>
		/// Writes the address to the console instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL (string url) {
			Console.WriteLine ("OpenURL: " + url);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, where Unity gives the current screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		internal byte[] pixels;

		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>
		/// format and mipChain are ignored here, while Unity creates the texture with them.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipChain) : this (width, height) {}

		/// <summary>
		/// Returns true whenever it returns, where Unity's LoadImage returns false for data it
		/// cannot decode.
		/// </summary>
		public bool LoadImage (byte[] data) {
			ImageResult image = ImageResult.FromMemory (data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}

		public byte[] EncodeToJPG () {
			var stream = new MemoryStream ();
			new ImageWriter ().WriteJpg (pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
			return stream.ToArray ();
		}
	}

	/// <summary>
	/// Downloads its address in the background; a routine can wait on it.
	/// </summary>
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient ();
		readonly Task<byte[]> download;

		public WWW (string url) {
			download = client.GetByteArrayAsync (url);
		}

		public bool isDone { get { return download.IsCompleted; } }

		// Null unless the download failed.
		public string error { get { return download.IsFaulted ? download.Exception.GetBaseException ().Message : null; } }

		public Texture2D texture {
			get {
				var texture = new Texture2D (0, 0);
				LoadImageIntoTexture (texture);
				return texture;
			}
		}

		public void LoadImageIntoTexture (Texture2D texture) {
			texture.LoadImage (download.Result);
		}

		public void Dispose () {}
	}
}

namespace UnityEngine.UI {

	public class RawImage : Behaviour {
		public Texture texture;

		// There is no layout here to size.
		public void SetNativeSize () {}
	}

	public class Text : Behaviour {
		public string text = "";
		public Color color;
	}

	public class CanvasRenderer : Component {
		public float alpha = 1f;

		public void SetAlpha (float alpha) {
			this.alpha = alpha;
		}
	}

	public class Button : Behaviour {
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) {
				listeners.Add (call);
			}

			public void Invoke () {
				listeners.ForEach (call => call ());
			}
		}
	}
}
