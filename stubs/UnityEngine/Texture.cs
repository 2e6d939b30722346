// Stand-in for the engine's textures (UnityEngine): Texture2D keeps its pixels in memory.
using System;

namespace UnityEngine {
	public enum TextureFormat { RGBA32 = 4 }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels row by row from the bottom row up, as the engine keeps them.</summary>
	public class Texture2D : Texture {
		Color[] pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		internal override Object CloneAsset() {
			Texture2D t = (Texture2D)base.CloneAsset();
			t.pixels = (Color[])pixels.Clone();
			return t;
		}

		public void SetPixel(int x, int y, Color c) {
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { SetPixels(Array.ConvertAll(colors, c => (Color)c)); }
		/// <summary>Nothing to upload: the pixels are already what a reader gets.</summary>
		public void Apply() { }
	}
}
