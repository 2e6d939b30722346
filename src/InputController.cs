/*
 * Turns releases of the on-screen hand buttons, or the left and right arrow keys, into a pass or
 * fail signal, OnCorrectSeries, judged by the current swimming style. UpdateControlls must run
 * first: it shows the button group for the style and binds the two hand buttons whose releases
 * TouchEnd judges. Butterfly and breaststroke need both hands released close together, while
 * freestyle and backstroke need strict left-right alternation. Update reports a failure whenever
 * no accepted release has happened for half a second.
 */
using UnityEngine;
using System;

public class InputController : MonoBehaviourExt {

	public GameObject freeElements;
	public GameObject butterflyElements;
	public GameObject breastElements;
	public GameObject backElements;
	public GameObject freestyleElements;
	[SerializeField]private tk2dUIItem btn_drive;
	[SerializeField]private TurnButton btn_turn;
	[SerializeField]private ButtonBreast btn_handRight;
	[SerializeField]private ButtonBreast btn_handLeft;

	public Func<bool> OnDriveTouch;
	public Action<bool> OnCorrectSeries;
	public Action OnTurnClick;

	/// <summary>
	/// A positive value shows the turn button; zero or less hides it.
	/// </summary>
	public float TurnButtonValue{
		set{
			btn_turn.value = value;
			btn_turn.gameObject.SetActive(value>0f);
		}
	}

	float minTouchTime = 0.1f;

	SwimmingStyle style;
	float timeSinceTouch;

	float time;

	/// <summary>
	/// Even loops anchor the turn button 100 pixels in from the left edge and odd loops 100 pixels
	/// in from the right, e.g. loop 3 puts it on the right.
	/// </summary>
	public void UpdateLoop(int loop){
		if(loop%2==0){
			btn_turn.locationScript._anchorPoint = tk2dBaseSprite.Anchor.MiddleLeft;	
			btn_turn.locationScript.AnchorOffsetPixels = Vector2.right*100f;
		}else{
			btn_turn.locationScript._anchorPoint = tk2dBaseSprite.Anchor.MiddleRight;
			btn_turn.locationScript.AnchorOffsetPixels = -Vector2.right*100f;
		}
		btn_turn.locationScript.UpdateLocation();
	}

	#region mono

	void Start () {
		btn_turn.gameObject.SetActive(false);
	}
	
	void Update () {
		time += Time.deltaTime;

		// Idle check: once more than 0.5 s passes without an accepted release, it reports failure
		// and restarts the count, so a stalled swimmer gets false every half second.
		if((timeSinceTouch+=Time.deltaTime)>0.5f){
			timeSinceTouch = 0f;
			if(OnCorrectSeries!=null)
				OnCorrectSeries(false);
		}

		// Arrow keys act as a correct release of the matching hand button.
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			TouchEnd(btn_handLeft,true);
		}else if(Input.GetKeyDown(KeyCode.RightArrow)){
			TouchEnd(btn_handRight,true);
		}
	}

	#endregion mono

	/// <summary>
	/// Style must be one of the four handled cases, because activeButtons is dereferenced below.
	/// </summary>
	public void UpdateControlls(SwimmingStyle style){
		this.style = style;

		freeElements.SetActive       (true);
		butterflyElements.SetActive  (false);
		breastElements.SetActive     (false);
		backElements.SetActive       (false);
		freestyleElements.SetActive  (false);

		GameObject activeButtons = null;
		switch(style){
			case SwimmingStyle.Butterfly:
				freeElements.SetActive (false);
				butterflyElements.SetActive (true);
				// Butterfly allows 0.3 s between the two hand releases and breaststroke 0.1 s; the
				// other styles keep the previous value, since their branch of TouchEnd never reads
				// it.
				minTouchTime = 0.3f;
				activeButtons = butterflyElements;
			break;
			case SwimmingStyle.Breaststroke:
				breastElements.SetActive(true);
				minTouchTime = 0.1f;
				activeButtons = breastElements;
			break;
			case SwimmingStyle.Backstroke:
				backElements.SetActive(true);
				activeButtons = backElements;
			break;
			case SwimmingStyle.Freestyle:
				freestyleElements.SetActive(true);
				activeButtons = freestyleElements;
			break;
		}

		// Handlers come off the old buttons before the new ones are looked up, so switching styles
		// never leaves TouchEnd attached twice or to a hidden group.
		if(btn_handLeft!=null){
			btn_handLeft.OnTouchEnd-=TouchEnd;
		}
		if(btn_handRight!=null){
			btn_handRight.OnTouchEnd-=TouchEnd;
		}
		// The active group must contain children at exactly these paths.
		btn_handRight = activeButtons.transform.FindChild("right/btn_right").GetComponent<ButtonBreast>();
		btn_handLeft = activeButtons.transform.FindChild("left/btn_left").GetComponent<ButtonBreast>();
		if(btn_handLeft!=null){
			btn_handLeft.OnTouchEnd+=TouchEnd;
		}
		if(btn_handRight!=null){
			btn_handRight.OnTouchEnd+=TouchEnd;
		}
	}

	void OnEnable(){
		if(btn_drive!=null)btn_drive.OnClickUIItem += OnDrive;
		if(btn_turn!=null)btn_turn.OnTurnClick += OnTurn;
	}

	void OnDisable(){
		if(btn_drive!=null)btn_drive.OnClickUIItem -= OnDrive;
		if(btn_turn!=null)btn_turn.OnTurnClick -= OnTurn;
	}

	#region callbacks

	void OnTurn(TurnButton item){
		if(OnTurnClick!=null)OnTurnClick();
	}

	void OnDrive(tk2dUIItem item){
		// OnDriveTouch must be assigned; a false result hides the drive button.
		item.gameObject.SetActive( OnDriveTouch() );
	}

	/// <summary>
	/// Times, on the time clock, of the latest correct release of each hand.
	/// </summary>
	float releaseTimeLeft;
	float releaseTimeRight;

	/// <summary>
	/// Starts false, so alternation begins with the left hand.
	/// </summary>
	bool isRightHandNext;

	void TouchEnd(ButtonBreast item,bool correct){
		if(style == SwimmingStyle.Breaststroke || style == SwimmingStyle.Butterfly){
			if(!correct)return;

			if(btn_handLeft.Equals(item)){
				releaseTimeLeft = time;
			}

			if(btn_handRight.Equals(item)){
				releaseTimeRight = time;
			}
			timeSinceTouch = 0f;
			// A result comes only once both hands are up. Example: butterfly, left up at 5.00 and
			// right at 5.20 gives a gap of 0.2, under 0.3, so true; the same gap under
			// breaststroke's 0.1 gives false.
			if(btn_handLeft.IsPressed || btn_handRight.IsPressed)return;
			if(Mathf.Abs ( releaseTimeLeft - releaseTimeRight) < minTouchTime){
				if(OnCorrectSeries!=null)
					OnCorrectSeries(true);
			}else{
				if(OnCorrectSeries!=null)
					OnCorrectSeries(false);
			}
		}else if(style == SwimmingStyle.Freestyle || style == SwimmingStyle.Backstroke){
			// A release while both buttons are still held is ignored.
			if(btn_handLeft.IsPressed && btn_handRight.IsPressed)
				return;
			// The expected hand flips the expectation and resets the idle timer; the wrong hand
			// reports false but leaves both unchanged. The correct flag is not read here.
			if( isRightHandNext && item.Equals(btn_handRight) || !isRightHandNext && item.Equals(btn_handLeft)){
				timeSinceTouch = 0f;
				isRightHandNext = !isRightHandNext;
				if(OnCorrectSeries!=null)
					OnCorrectSeries(true);
			}else{
				if(OnCorrectSeries!=null)
					OnCorrectSeries(false);
			}
		}
	}

	#endregion callbacks
}
