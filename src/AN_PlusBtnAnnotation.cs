using UnityEngine;

/// <summary>
/// Values are explicit, so member order carries no meaning.
/// </summary>
public enum AN_PlusBtnAnnotation {
	
	// Just the button without any annotations.
	ANNOTATION_NONE = 0,
	
	// Button together with the aggregate count of all time +1s for the URL. This is the default setting for the button.
	ANNOTATION_BUBBLE = 1,
	
	// Button integrated with textual form of count of all time +1s.
	ANNOTATION_INLINE = 2
};
