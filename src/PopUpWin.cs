/*
 * Result screen after a race: the setters write times as mm:ss:hh into their text meshes,
 * SetDescriptionValues prepares the Facebook post and the Instagram caption, and Post sends
 * whichever matches the pressed button. SetDescriptionValues should therefore run before a share
 * button can be used.
 */
using UnityEngine;
using SmartLocalization;

public class PopUpWin : PopUpBaseController {

	[SerializeField]private Font myFont;
	[SerializeField]private Texture2D myFontTexture;
	[SerializeField]private Texture2D postTexture;
	[SerializeField]private tk2dUIItem btn_fb;
	[SerializeField]private tk2dUIItem btn_inst;
	[SerializeField]private tk2dTextMesh tm_dive;
	[SerializeField]private tk2dTextMesh tm_split;
	[SerializeField]private tk2dTextMesh tm_turn	;
	[SerializeField]private tk2dTextMesh tm_time;
	[SerializeField]private tk2dTextMesh tm_timeLabel;

	string postFbDesription = string.Empty;
	string postInstaDesription = string.Empty;

	private string SecondToString(float value){
		// e.g. 61.5 gives 01:01:50.
		return string.Format("{0:00}:{1:00}:{2:00}",(int)(value/60f),(int)(value%60f),(int)(value*100f%100f));
	}

	#region properties

	public float diveTime{
		set{
			if(tm_dive!=null)
				tm_dive.text = SecondToString(value);
		}
	}
	public float splitTime{
		set{
			if(tm_split!=null)
				tm_split.text = SecondToString(value);
		}
	}
	public float turnTime{
		set{
			if(tm_turn!=null)
				tm_turn.text = SecondToString(value);
		}
	}
	public float playerTime{
		set{
			if(tm_time!=null)
				tm_time.text = SecondToString(value);
		}
	}

	public bool newRecord{
		set{
			// False leaves the label as it is; only true recolours and relabels it.
			if(tm_timeLabel!=null && value){
				tm_timeLabel.color = Color.green;
				tm_timeLabel.text = "New Record:";
			}
		}
	}

	public void SetDescriptionValues(StageVal stage,float gameTime,SwimmingStyle swimmingStyle){
		int distance = 50;
		bool isMedley = false;
		// A default stage skips the check and counts as one style. Otherwise it is a medley when
		// any of the first lapsCount laps differs from lap 0, e.g. Back then Breast over 2 laps.
		if(!stage.Equals(default(StageVal))){
			var settings = stage.settings;
			SwimmingStyle style = settings.swimmingStyles[0];
			for(int t = 1; t < settings.lapsCount && !isMedley; t++){
				isMedley = settings.swimmingStyles[t]!= style;
			}
		}
		// A single style uses the name of the passed swimmingStyle, not the stage's.
		string mode = isMedley ? "Medley" : swimmingStyle.ToString();
		string timeStr = SecondToString(gameTime);

		switch(PlayerAttributes.GameMode){
		case GamePlayMode.Practice:
			postFbDesription = string.Format("I just practiced swimming the {0} m. {1} with a time of {2} can you beat that?",distance
				,mode,timeStr);
			break;
		case GamePlayMode.Championship:
			postFbDesription = string.Format("Just won Championship Level {0} with a time of {1}, can you beat that?",stage.level+1
				,timeStr);
			break;
		case GamePlayMode.Multiplayer:
			int laps = stage.settings.lapsCount;
			// Multiplayer uses 50 m per lap, e.g. 4 laps gives 200 m; other modes keep 50. This
			// branch reads stage.settings without the default-stage check.
			distance = laps*50;
			postFbDesription = string.Format("I just beat my friend at the {0} m. {1} with a time of {2}. Who's next?",distance
				,mode,timeStr);
			break;
		}

		// Indexed by the style's numeric enum value, so this order must match SwimmingStyle.
		string[] styleNames = new string[]{"Back Stroke", "Breast Stroke", "Butterfly Stroke", "Free Style"};
		postInstaDesription= string.Format("Style: {0}\nYour time: {1}",styleNames[(int)swimmingStyle],timeStr);
	}

	#endregion properties


	#region  fb Results

	protected override void OnEnable ()
	{
		base.OnEnable ();
		if(btn_fb!=null)
			btn_fb.OnClickUIItem += Post;
		if(btn_inst!=null)
			btn_inst.OnClickUIItem += Post;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		if(btn_fb!=null)
			btn_fb.OnClickUIItem -= Post;
		if(btn_inst!=null)
			btn_inst.OnClickUIItem -= Post;
	}

	#endregion fb Results

	protected override void RestartLevel(){
		// Hidden before the base restart runs.
		gameObject.SetActive(false);
		base.RestartLevel();
	}

	protected override void GoToMainMenu(){
		Singleton<SoundController>.Instance.PlayBack(SoundController.BackClip.main_menu);
		base.GoToMainMenu();
	}

	void Post(tk2dUIItem item){
		// Any item other than the Facebook button is treated as Instagram: the caption is drawn
		// with the font onto postTexture and that picture is shared.
		if(item==btn_fb){
			FBController.Instance().CallFBFeed(postFbDesription);
		}else{
			var picture = TestDrawing.DrawText(postInstaDesription,myFont,myFontTexture,postTexture);
			ThirdPartyController.Instance.InstaGramShare(picture);
		}
	}
}
