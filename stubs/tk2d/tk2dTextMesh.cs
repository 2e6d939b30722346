// Replacement for tk2d's tk2dTextMesh: a text label; maxChars cuts what shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	/// <summary>Size of one glyph in world units at scale 1, for the bounds estimate.</summary>
	const float GlyphSize = 0.5f;

	[SerializeField] string _text = "";
	[SerializeField] int _maxChars = 16;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	/// <summary>The whole text, even the part maxChars hides.</summary>
	public string text { get { return _text; } set { _text = value ?? ""; } }
	public int maxChars { get { return _maxChars; } set { _maxChars = Mathf.Max(0, value); } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	/// <summary>The text as shown: cut to maxChars.</summary>
	public string FormattedText {
		get { return _text.Length > _maxChars ? _text.Substring(0, _maxChars) : _text; }
	}

	/// <summary>Local bounds str would take: a glyph per char, a line per line, times scale.</summary>
	public Bounds GetEstimatedMeshBoundsForString (string str) {
		string[] lines = (str ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = Mathf.Max(longest, line.Length);
		Vector3 size = new Vector3(longest * GlyphSize * _scale.x, lines.Length * GlyphSize * _scale.y, 0f);
		return new Bounds(Vector3.zero, size);
	}
}
