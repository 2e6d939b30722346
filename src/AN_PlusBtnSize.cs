using UnityEngine;

/// <summary>
/// Values are explicit and not in height order: STANDARD (about 24px) is 3, after TALL (60px).
/// </summary>
public enum AN_PlusBtnSize {

	//Standard button height (15px) with inline count displayed on the right (if count enabled) in 12-14px font. Tooltip support with 'tall' size
	SIZE_SMALL = 0,
	
	//Standard button height (20px) with inline count displayed on the right (if count enabled) in 14-15px font.
	SIZE_MEDIUM = 1,
	
	//Button height of 60px with the count in a bubble above the button (if count enabled). Tooltip support with 'tall' size.
	SIZE_TALL = 2,
	
	//Button height of ~24px with the inline count on the right. This is the default size.
	SIZE_STANDARD = 3
	
};
