// Replacement for tk2d's tk2dSpriteCollectionData: a named set of sprite definitions.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour {
	public string spriteCollectionName = "";
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count { get { return spriteDefinitions.Length; } }
}
