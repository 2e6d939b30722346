// Stand-in for the engine's Material, Renderer, Font and CharacterInfo (UnityEngine): state only; the font is a plain glyph grid.

namespace UnityEngine {
	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		/// <summary>A placeholder material named after what it stands for.</summary>
		public Material(string name) { this.name = name; }
		/// <summary>No shader runs here: the value is not kept.</summary>
		public void SetFloat(string property, float value) { }
	}

	public class Renderer : Component {
		[SerializeField] Material materialField;
		public Material material {
			get { return materialField ?? (materialField = new Material("Default-Material")); }
			set { materialField = value; }
		}
	}

	/// <summary>Where a glyph sits in the font texture (uv, 0..1 from the bottom left) and its size in pixels.</summary>
	public struct CharacterInfo {
		public Rect uv;
		public Rect vert;
		public float width;
	}

	/// <summary>
	/// A plain glyph grid: the printable ASCII characters in cells of fontSize pixels, 16 a row from the
	/// top of the texture (material.mainTexture); each glyph is a white block inside its cell.
	/// </summary>
	public class Font : Object {
		const int Columns = 16, First = 32, Count = 95, Rows = (Count + Columns - 1) / Columns;
		public int fontSize { get; private set; }
		public Material material { get; private set; }

		public Font(string name, int fontSize = 16) {
			this.name = name;
			this.fontSize = fontSize;
			Texture2D texture = new Texture2D(Columns * fontSize, Rows * fontSize) { name = name + " Texture" };
			for (int i = 1; i < Count; i++) {
				int cx = i % Columns * fontSize, cy = (Rows - 1 - i / Columns) * fontSize;
				for (int y = 2; y < fontSize - 2; y++)
					for (int x = 1; x < fontSize - 2; x++)
						texture.SetPixel(cx + x, cy + y, Color.white);
			}
			material = new Material(name + " Material") { mainTexture = texture };
		}

		/// <summary>Every glyph is always in the texture.</summary>
		public void RequestCharactersInTexture(string characters, int size) { }

		public bool GetCharacterInfo(char c, out CharacterInfo info, int size) {
			info = new CharacterInfo();
			if (c < First || c >= First + Count) return false;
			int i = c - First;
			float w = 1f / Columns, h = 1f / Rows;
			info.uv = new Rect(i % Columns * w, (Rows - 1 - i / Columns) * h, w, h);
			info.vert = new Rect(0, 0, fontSize, fontSize);
			info.width = fontSize;
			return true;
		}
	}
}
