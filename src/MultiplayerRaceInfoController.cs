/*
 * Lists every multiplayer level as a button, cloning the first button as needed and laying them
 * out in two columns. A button click raises OnLevelSettingsChoosed with that button's level id,
 * clears the event and pops back. levelsInfo must be assigned before Start runs, since the list is
 * built from it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MultiplayerRaceInfoController : BaseBehaviourScript {

	#region Serialize variable
	[SerializeField]
	private tk2dUIItem 				btn_shop;
	
	[SerializeField]
	private tk2dUIItem[]		 	btn_info;

	/// <summary>
	/// Set by the lobby before this view is pushed.
	/// </summary>
	public Dictionary<int, string>levelsInfo;
	#endregion
	#region Event
	public event System.Action	<int> OnLevelSettingsChoosed;
	#endregion

	/// <summary>
	/// Marks that Start has built the buttons, for OnEnable.
	/// </summary>
	private bool started;

	#region Template
	protected override void Start() {
		base.Start();

		// Button i stands for ids[i]; OnSettingsChoosed rebuilds the same key array to map a click
		// back, so the dictionary must not change in between.
		var ids														= levelsInfo.Keys.ToArray();
		for (int i = 0; i < levelsInfo.Count; ++i) {
			if (btn_info.Length < i + 1) {
				System.Array.Resize(ref btn_info, i+1);
				// Clones the first button into its parent; the template must exist.
				btn_info[i]											= Instantiate(btn_info[0], Vector3.zero, Quaternion.identity) as tk2dUIItem;
				btn_info[i].transform.parent						= btn_info[0].transform.parent;
			}
			tk2dUILayout layout										= btn_info[i].GetComponent<tk2dUILayout>();
			btn_info[i].OnClickUIItem								+= OnSettingsChoosed;
			Vector3 size											= layout.GetMaxBounds() - layout.GetMinBounds();
			// Splits the buttons into two columns, the left one taking the odd one: with 10 levels,
			// i 0–4 go in the left column and 5–9 in the right.
			int halfIndex											= i / ((levelsInfo.Count + 1) / 2);
			// Left column x is -(0.3 + width), right column x is 0.3; each row steps down by
			// height plus 0.1.
			layout.transform.localPosition							= new Vector3((halfIndex == 0 ? -1 : 1) * (0.3f + size.x * (1 - halfIndex)), -(size.y + 0.1f) * (i % ((levelsInfo.Count + 1) / 2)), 0);
			tk2dTextMesh tm 										= layout.GetComponentInChildren<tk2dTextMesh>();
			// Trim drops the leading space of labels like " Individual Medley"; laps come from the
			// championship settings for that id.
			tm														.text = string.Format("{0} {1} laps", levelsInfo[ids[i]].Trim(), ChampionshipLevelsSettings.GetSettings(ids[i]).lapsCount);
		}
		started														= true;
	}

	protected override void OnEnable() {
		base.OnEnable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		+= ButtonClick;
		}
		// Only resubscribes once Start has run, since Start also subscribes each button.
		if (started) {
			foreach (tk2dUIItem item in btn_info) 
				item		.OnClickUIItem 		+= OnSettingsChoosed;
		}
	}
	protected override void OnDisable() {
		base.OnDisable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		-= ButtonClick;
		}
		foreach (tk2dUIItem item in btn_info) 
			item			.OnClickUIItem 		-= OnSettingsChoosed;
	}
	#endregion

	#region ButtonCallback
	protected void ButtonClick (tk2dUIItem item) {
		if (btn_shop == item) {
			UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.UpgradeShop), true);
		} 
	}
	private void OnSettingsChoosed(tk2dUIItem item) {
		int curIndex												= System.Array.IndexOf(btn_info, item);
		if (OnLevelSettingsChoosed != null)
			OnLevelSettingsChoosed(levelsInfo.Keys.ToArray()[curIndex]);
		// Cleared after firing so the lobby handler added on this push cannot run again on a later
		// visit.
		OnLevelSettingsChoosed										= null;
		UINavigationController.Instance.PopViewController(true);
	}
	#endregion
}
