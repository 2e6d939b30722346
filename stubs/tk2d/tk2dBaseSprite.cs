// Replacement for tk2d's tk2dBaseSprite: a sprite showing one definition of a collection.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
	public enum Anchor { MiddleLeft, MiddleCenter, MiddleRight }

	/// <summary>Size of the sprite in world units.</summary>
	public Vector2 dimensions = new Vector2(2f, 2f);
	[SerializeField] string _spriteName = "";
	[SerializeField] Color _color = Color.white;

	public Color color { get { return _color; } set { _color = value; } }
	/// <summary>Name of the sprite shown.</summary>
	public string CurrentSpriteName { get { return _spriteName; } }

	/// <summary>Shows the sprite called name.</summary>
	public void SetSprite (string name) {
		_spriteName = name;
	}

	/// <summary>Shows sprite id of collection.</summary>
	public void SetSprite (tk2dSpriteCollectionData collection, int id) {
		if (collection != null && collection.spriteDefinitions != null && id >= 0 && id < collection.spriteDefinitions.Length)
			_spriteName = collection.spriteDefinitions[id].name;
	}

	/// <summary>Local bounds: dimensions around the origin (the sprite's middle).</summary>
	public Bounds GetBounds () {
		return new Bounds(Vector3.zero, new Vector3(dimensions.x, dimensions.y, 0f));
	}
}
