/*
 * Freezes game time by setting the time scale to zero each time this popup is enabled.
 */
using UnityEngine;

public class LoseConnectionPopUp : PopUpBaseController {

	protected override void OnEnable ()
	{
		base.OnEnable ();
		Time.timeScale = 0f;
	}
}
