// Replacement for the Texture2D_Extended helper: flips a texture and draws text on it by copying glyphs from a font texture.
using UnityEngine;

public static class Texture2D_Extended {

	/// <summary>Swaps the rows of the texture top for bottom (Apply is left to the caller).</summary>
	public static void FlipVertically(this Texture2D texture) {
		int w = texture.width, h = texture.height;
		Color[] pixels = texture.GetPixels();
		Color[] flipped = new Color[pixels.Length];
		for (int row = 0; row < h; row++)
			System.Array.Copy(pixels, row * w, flipped, (h - 1 - row) * w, w);
		texture.SetPixels(flipped);
	}

	/// <summary>
	/// Draws text on a texture already flipped vertically (rows grow downward): the first glyph's top
	/// left corner goes at (x, y), each glyph copied from its uv rect in fontTexture and blended by its
	/// alpha; the pen moves on by each character's advance. Pixels outside the texture are skipped.
	/// </summary>
	public static void DrawText(this Texture2D texture, string text, int x, int y, Font font, Texture2D fontTexture, int fontSize) {
		int tw = texture.width, th = texture.height;
		int fw = fontTexture.width, fh = fontTexture.height;
		Color[] target = texture.GetPixels();
		Color[] glyphs = fontTexture.GetPixels();
		int pen = x;
		foreach (char c in text) {
			CharacterInfo info;
			if (!font.GetCharacterInfo(c, out info, fontSize))
				continue;
			Rect uv = info.uv;
			int left = Mathf.RoundToInt(Mathf.Min(uv.x, uv.x + uv.width) * fw);
			int bottom = Mathf.RoundToInt(Mathf.Min(uv.y, uv.y + uv.height) * fh);
			int gw = Mathf.RoundToInt(Mathf.Abs(uv.width) * fw);
			int gh = Mathf.RoundToInt(Mathf.Abs(uv.height) * fh);
			int startX = pen + (int)info.vert.x;
			for (int j = 0; j < gh; j++) {
				// The font texture's rows grow upward: its top glyph row lands on the first target row.
				int srcRow = bottom + gh - 1 - j, dstRow = y + j;
				if (srcRow < 0 || srcRow >= fh || dstRow < 0 || dstRow >= th)
					continue;
				for (int i = 0; i < gw; i++) {
					int srcCol = left + i, dstCol = startX + i;
					if (srcCol < 0 || srcCol >= fw || dstCol < 0 || dstCol >= tw)
						continue;
					Color g = glyphs[srcRow * fw + srcCol];
					int d = dstRow * tw + dstCol;
					Color o = target[d];
					float a = g.a;
					target[d] = new Color(o.r + (g.r - o.r) * a, o.g + (g.g - o.g) * a, o.b + (g.b - o.b) * a, Mathf.Max(o.a, a));
				}
			}
			pen += info.width > 0 ? (int)info.width : gw;
		}
		texture.SetPixels(target);
	}
}
