/*
 * Sets solidColor to clear for this popup before base Start runs.
 */
using UnityEngine;

public class WaitingPopUp : PopUpBaseController
{
	protected override void Start ()
	{
		solidColor = Color.clear;
		base.Start ();
	}
}
