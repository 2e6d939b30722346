/*
 * Multiplayer result screen: playerTime and place fill the layout, and place also decides whether
 * sharing is offered. SetDescriptionValues prepares the Facebook text and the Instagram caption,
 * and Post sends the one matching the pressed button. Going to the main menu first starts the
 * main-menu background music.
 */
using UnityEngine;
using SmartLocalization;

public class PopUpWinMultiplayer : PopUpBaseController {

	[SerializeField]private Font myFont;
	[SerializeField]private Texture2D myFontTexture;
	[SerializeField]private Texture2D postTexture;
	[SerializeField]private tk2dTextMesh tm_place;
	[SerializeField]private tk2dTextMesh tm_time;
	[SerializeField]private tk2dUIItem btn_fb;
	[SerializeField]private tk2dUIItem btn_inst;
	[SerializeField]private tk2dSprite spr_title;

	string postFbDesription = string.Empty;
	string postInstaDesription = string.Empty;

	private string SecondToString(float value){
		// Minutes, seconds and hundredths, e.g. 75.25 gives 01:15:25.
		return string.Format("{0:00}:{1:00}:{2:00}",(int)(value/60f),(int)(value%60f),(int)(value*100f%100f));
	}

	#region properties

	public float playerTime{
		set{
			if(tm_time!=null)
				tm_time.text = "Your Time: " + SecondToString(value);
		}
	}

	public int place{
		set{
			if(spr_title!=null)
				spr_title.SetSprite(value == 1?"you_won_title": value==2 ? "not_bad_title" : "try_again_title");
			if(tm_place!=null){
				// Hidden for the winner; the text reads 2nd for 2 and 3rd for every other value.
				tm_place.gameObject.SetActive(!(value==1));
				tm_place.text = value == 2 ? "You came in 2nd" : "You came in 3rd";
			}

			// Non-winners lose both share buttons, and the main-menu button takes the Facebook
			// button's position; for the winner the time line moves to local y 3.5 instead.
			if(value>1){//hideItems
				btn_fb.gameObject.SetActive(false);
				btn_inst.gameObject.SetActive(false);
				btn_mainMen.transform.position = btn_fb.transform.position;
			}else{
				var p = tm_time.transform.localPosition;
				p.y = 3.5f;
				tm_time.transform.localPosition = p;
			}
		}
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

	protected override void GoToMainMenu(){
		Singleton<SoundController>.Instance.PlayBack(SoundController.BackClip.main_menu);
		base.GoToMainMenu();
	}

	void Post(tk2dUIItem item){
		// Any item other than the Facebook button is treated as Instagram: the caption is drawn
		// onto postTexture with the font and that picture is shared.
		if(item==btn_fb){
			FBController.Instance().CallFBFeed(postFbDesription);
		}else{
			var picture = TestDrawing.DrawText(postInstaDesription,myFont,myFontTexture,postTexture);
			ThirdPartyController.Instance.InstaGramShare(picture);
		}
	}

	public void SetDescriptionValues(StageVal stage,float gameTime,SwimmingStyle swimmingStyle){
		int distance = 50;
		bool isMedley = false;
		// A default stage counts as one style; otherwise it is a medley when any of the first
		// lapsCount laps differs from lap 0.
		if(!stage.Equals(default(StageVal))){
			var settings = stage.settings;
			SwimmingStyle style = settings.swimmingStyles[0];
			for(int t = 1; t < settings.lapsCount && !isMedley; t++){
				isMedley = settings.swimmingStyles[t]!= style;
			}
		}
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
			// Multiplayer uses 50 m per lap, e.g. 3 laps gives 150 m; other modes keep 50.
			distance = laps*50;
			postFbDesription = string.Format("I just beat my friend at the {0} m. {1} with a time of {2}. Who's next?",distance
			                                 ,mode,timeStr);
			break;
		}
		
		// Indexed by the style's numeric enum value, so this order must match SwimmingStyle.
		string[] styleNames = new string[]{"Back Stroke", "Breast Stroke", "Butterfly Stroke", "Free Style"};
		postInstaDesription= string.Format("Style: {0}\nYour time: {1}",styleNames[(int)swimmingStyle],timeStr);
	}

}
