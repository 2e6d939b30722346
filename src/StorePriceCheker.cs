/*
 * On enable, replaces a text mesh's text with the chosen SKU's store price, rescaled to the old
 * text's width.
 */
using UnityEngine;

public class StorePriceCheker : MonoBehaviourExt {
	
	[SerializeField] tk2dTextMesh tm_price;
	[SerializeField] InAppsManager.SKU SKU;
	
	/// <summary>
	/// Equals float.MinValue, marking the original scale as not yet captured.
	/// </summary>
	Vector3 originalScale = Vector3.one*-float.MaxValue;
	
	void OnEnable()
	{
		if (tm_price != null)
		{
			if (originalScale.x == float.MinValue)
			{
				originalScale = tm_price.scale;
			}
			
			string price = InAppsManager.Instance.GetPrice(SKU) ?? tm_price.text;
			
			if (price.Equals(tm_price.text))
			{
				return;
			}
			
			tm_price.maxChars = price.Length;
			
			Bounds priceBounds = tm_price.GetEstimatedMeshBoundsForString(price);
			Bounds textBounds = tm_price.GetEstimatedMeshBoundsForString(tm_price.text);
			
			// E.g. old text 2 units wide, price 4 gives factor 0.5, applied to the original scale.
			float scaleFactor = textBounds.size.x / priceBounds.size.x;
			tm_price.scale = originalScale*scaleFactor;
			tm_price.text = price;
		}
	}
}
