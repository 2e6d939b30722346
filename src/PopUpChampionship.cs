/*
 * Pre-race popup for a championship stage: the Stage setter shows the level's picture and best
 * time, and RestartLevel starts the race through OnRace.
 */
using UnityEngine;
using SmartLocalization;

public class PopUpChampionship : PopUpBaseController {

	[SerializeField]private tk2dSprite spr_content;
	[SerializeField]private tk2dTextMesh tm_time;

	public System.Action OnRace;

	protected override void RestartLevel(){
		if(OnRace!=null)OnRace();
		// Cleared after one call, so a later restart cannot rerun an old race handler.
		OnRace = null;
		gameObject.SetActive(false);
	}

	private string SecondToString(float value){
		// Minutes, seconds and hundredths, e.g. 75.25 gives 01:15:25.
		return string.Format("{0:00}:{1:00}:{2:00}",(int)(value/60f),(int)(value%60f),(int)(value*100f%100f));
	}

	#region properties

	public StageVal Stage{
		set{
			// Level 0 gives the sprite s_01.
			spr_content.SetSprite( string.Format("s_{0:00}",value.level+1));
			// The best time is hidden when none is recorded or in multiplayer.
			if(value.bestTime==0 || PlayerAttributes.GameMode == GamePlayMode.Multiplayer){
				tm_time.gameObject.SetActive(false);
			}else{
				tm_time.gameObject.SetActive(true);
				tm_time.text = string.Format("Your current best time: {0}",SecondToString(value.bestTime));
			}
		}
	}

	#endregion properties
}
