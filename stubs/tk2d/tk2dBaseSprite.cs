// Replacement for tk2d's tk2dBaseSprite: a sprite showing one definition of a collection.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public tk2dSpriteCollectionData Collection;
	/// <summary>Size of the sprite in world units (before scale).</summary>
	public Vector2 dimensions = new Vector2(2f, 2f);
	/// <summary>Where the object's origin sits on the sprite.</summary>
	public Anchor anchor = Anchor.MiddleCenter;
	[SerializeField] int _spriteId;
	[SerializeField] string _spriteName = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public int spriteId { get { return _spriteId; } set { SetSprite(Collection, value); } }
	/// <summary>Name of the sprite shown.</summary>
	public string CurrentSpriteName { get { return _spriteName; } }

	/// <summary>Shows the sprite called name (kept as the name even when the collection lacks it).</summary>
	public void SetSprite (string name) {
		int id = Collection != null ? Collection.GetSpriteIdByName(name) : -1;
		if (id >= 0)
			_spriteId = id;
		_spriteName = name;
	}

	/// <summary>Shows sprite id of collection.</summary>
	public void SetSprite (tk2dSpriteCollectionData collection, int id) {
		Collection = collection;
		_spriteId = id;
		if (collection != null && collection.spriteDefinitions != null && id >= 0 && id < collection.spriteDefinitions.Length)
			_spriteName = collection.spriteDefinitions[id].name;
	}

	/// <summary>Local bounds: dimensions times scale, placed by the anchor.</summary>
	public Bounds GetBounds () {
		Vector3 size = new Vector3(dimensions.x * _scale.x, dimensions.y * _scale.y, 0f);
		int a = (int)anchor;
		// Column 0/1/2 = left/center/right; row 0/1/2 = lower/middle/upper.
		Vector3 center = new Vector3((1 - a % 3) * size.x / 2f, (1 - a / 3) * size.y / 2f, 0f);
		return new Bounds(center, size);
	}
}
