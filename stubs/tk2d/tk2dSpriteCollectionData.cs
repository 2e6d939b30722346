// Replacement for tk2d's tk2dSpriteCollectionData: a named set of sprite definitions.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour {
	public string spriteCollectionName = "";
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count { get { return spriteDefinitions.Length; } }

	/// <summary>Index of the sprite called name, or -1.</summary>
	public int GetSpriteIdByName (string name) {
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
				return i;
		return -1;
	}
}
