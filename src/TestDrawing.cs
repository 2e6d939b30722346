using UnityEngine;
// Draws a texture that contains exactly the text of your choice,
// using the given font and its texture on top of a copy of a background texture.
public class TestDrawing
{

	public TestDrawing ()
	{
	}
	public static Texture2D DrawText(string text, Font myFont, Texture2D myFontTexture, Texture2D original) {

		// By requesting all the characters in the font,
		// we force Unity to assign UV coordinates for every character now.
		// This is a hack, but it's a fairly robust hack.
		
		// Normally, the UV's don't get assigned until the characters actually
		// need rendering. The downside to requesting all characters in a font
		// is that it generates larger textures than are normally needed to
		// draw just the characters in the text string.

		int fontSize = myFont.fontSize;

		string characters = "`1234567890-=qwertyuiop[]\\asdfghjkl;'zxcvbnm,./~!@#$%^&*()_+QWERTYUIOP{}|ASDFGHJKL:\"ZXCVBNM<>?";
		myFont.RequestCharactersInTexture(characters, fontSize);

		Texture2D picture = CopyTexture(original);
		Texture2D_Extended.FlipVertically(picture);
		// Flip it vertically, draw the text, then flip it back at the end.
		
		string[] lines = text.Split('\n');
		
		for(int i=0;i< lines.Length;i++) {
			var totalWidth = 0f;
			float maxHeight = 0f;
			CharacterInfo characterInfo;
			char[] chars = lines[i].ToCharArray();
			for(int ch=0;ch<chars.Length;ch++) {
				myFont.GetCharacterInfo(chars[ch], out characterInfo, fontSize);
				// Each glyph's UV width is trimmed by 0.01 before scaling.
				totalWidth += myFontTexture.width * (characterInfo.uv.width - 0.01f);
				maxHeight = Mathf.Max(maxHeight, myFontTexture.height * (characterInfo.uv.height) );
			}
			int top = (int)(original.height*.6f + ((maxHeight+48)*i));
			// left is the horizontal start. E.g. width 500, totalWidth 130: 250 − 100 = 150. An
			// empty line starts at the centre.
			int left = (int)(original.width/2 - totalWidth /1.3f);
			Texture2D_Extended.DrawText(picture, lines[i], left, top, myFont, myFontTexture, fontSize);
		}

		Texture2D_Extended.FlipVertically(picture);
		picture.Apply();
		return picture;
	}

	/// <summary>
	/// Copies without mipmaps so the caller's texture is never drawn on. The source must be
	/// readable.
	/// </summary>
	private static Texture2D CopyTexture(Texture2D sourceTex) {
		
		/*
		 * Read every pixel of a texture into a Color32[] array using GetPixels32(). 
		 * Copy the Color32[] array into another texture with SetPixels32().
		*/

		Color32[] sourcePixels = sourceTex.GetPixels32();
		
		//Create a new (unnamed) texture the same size and format as the source
		Texture2D newTexture = new Texture2D(sourceTex.width, sourceTex.height, sourceTex.format, false);
		
		newTexture.SetPixels32(sourcePixels);
		
		//Apply the color pixels to the texture
		newTexture.Apply();
		
		return newTexture;
	}

}
