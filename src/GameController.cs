/*
 * Runs one swim race: Start reads the chosen game mode, sets up every swimmer in the list with a
 * style and level or AI settings, and subscribes to each swimmer's state changes. It then starts
 * the countdown timer, right away in practice and only after the championship popup's race
 * callback otherwise. When the countdown ends, state becomes Played and each swimmer's AI starts,
 * and Update then adds frame time to gameTime, whose setter refreshes the menu clock. Input events
 * drive the player's dive, strokes and turns. Swimmer events record split times, place the
 * world-record line and, at the player's finish, work out place, records and coins for the result
 * popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//game states main logic controller ====================================
public class GameController : MonoBehaviourExt
{	
	[SerializeField] protected InputController input;
	[SerializeField] protected GameMenuController menusController;
	[SerializeField] protected Timer timer;
	[SerializeField] protected List<Swimmer> swimmers;
	[SerializeField] WorldRecordLine recordLine;
	[SerializeField] protected GameMessageController message;
	/// <summary>
	/// In practice and championship this is always swimmers[0]; in any other mode this class's
	/// Start leaves it null.
	/// </summary>
	protected Swimmer playerSwimmer;
	protected GamePlayMode mode;
	protected StageVal currentStage;
	/// <summary>
	/// State saved by PauseGame so that resuming returns to WaitingStart or Played.
	/// </summary>
	protected GameController.State previousState;
	protected GameController.State state;
	private float _gameTime;
	/// <summary>
	/// gameTime at the moment of a valid dive, shown later on the result popup.
	/// </summary>
	private float diveTime;
	/// <summary>
	/// gameTime when the player turns at the halfway lap.
	/// </summary>
	private float splitTime;

	/// <summary>
	/// Writes must go through this setter rather than _gameTime, or the menu clock stops updating.
	/// </summary>
	public float gameTime
	{
		get
		{
			return _gameTime;
		}
		protected set
		{
			_gameTime = value;
			menusController.gameTime = _gameTime;
		}
	}

	protected virtual void Start()
	{
		tk2dUIManager.Instance.InputEnabled = true;
		tk2dUIManager.Instance.UseMultiTouch = true;

		Time.timeScale = 1.0f;
		// The integer overload of Random.Range excludes its upper bound, so this picks back clip 6
		// or 7.
		SoundController.Instance.PlayBack((SoundController.BackClip)UnityEngine.Random.Range(6, 8));
		gameTime = 0;
		input.TurnButtonValue = 0;
		mode = PlayerAttributes.GameMode;
		// The swimmers list must not be empty; slot 0 is the player's swimmer.
		this.playerSwimmer = this.swimmers[0];
		var style = SwimmingStyle.Freestyle;
		float bestTime = 0;
		switch (mode) {
  			case GamePlayMode.Practice:
				style = PlayerAttributes.PracticeSwimmingStyle;
				bestTime = PlayerAttributes.PracticeBestTime;
				// Maps a SwimmingStyle ordinal to a stage index: 0 gives stage 3, 1 gives 1, 2
				// gives 2 and 3 gives 0. With four entries, the style ordinal must be between 0
				// and 3.
				int[] stageByStyle = new int[4] {3, 1 ,2, 0};
				currentStage = PlayerAttributes.Instance.GetStageValue(stageByStyle[(int)style]);
			    foreach (var s in swimmers)
			    {
				    if (!s.Equals(playerSwimmer))
				    {
					    s.currentAISettings = currentStage.settings.AI1;
					    s.currentLevelSettings = currentStage.settings;
				    }
				    s.gameObject.SetActive(true);
				    s.SetSwimmingStyle(style);
				    s.OnStateChange += OnSwimmerChangeState;
			    }
 			// Practice has no intro popup, so the countdown starts at once.
 			timer.StartTimer();
			state = GameController.State.WaitingStart;
			break;

			case GamePlayMode.Championship:
				currentStage = PlayerAttributes.Instance.GetStageValue(PlayerAttributes.StageChoosed.level);
				style = currentStage.settings.swimmingStyles[0];
				bestTime = currentStage.bestTime;
				for (int i = 0; i < this.swimmers.Count; i++)
				{
					Swimmer s1 = this.swimmers[i];
					if (!s1.Equals(this.playerSwimmer))
					{
						// Opponents at odd indexes get AI1 and those at even indexes get AI2. For
						// example, index 1 gets AI1 and index 2 gets AI2. Index 0 is the player
						// and is skipped.
						s1.currentAISettings = ((i % 2 != 1) ? this.currentStage.settings.AI2 : this.currentStage.settings.AI1);
					}
					s1.gameObject.SetActive(true);
					s1.currentLevelSettings = this.currentStage.settings;
					s1.SetSwimmingStyle(style);
					s1.OnStateChange += OnSwimmerChangeState;
				}
			    PopUpChampionship popup = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Championship) as PopUpChampionship;
			    popup.Stage = currentStage;
			    // The championship countdown waits until the popup's race callback fires.
			    popup.OnRace = () =>
			    {
				    state = GameController.State.WaitingStart;
				    timer.StartTimer();
			    };
				break;

  			default:
				// Other modes (multiplayer) leave no player here, so the guarded block below is
				// skipped.
				this.playerSwimmer = null;
				break;
		}
		
		if (playerSwimmer != null)
		{
			playerSwimmer.OnCanTurn += OnCanTurn;
			input.UpdateControlls(style);
		}
		// bestTime stays 0 in any mode other than practice or championship.
		menusController.BestGameTime = bestTime;
	}

	/// <summary>
	/// OnEnable runs before Start, so these handlers are attached before the timer can start.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (timer != null)
		{
			timer.OnTimerComplete += TimerComplete;
		}
		if (input != null)
		{
			input.OnDriveTouch += OnDrive;
			input.OnCorrectSeries += OnCorrectInput;
			input.OnTurnClick += OnTurn;
		}
	}
	
	protected virtual void OnDisable()
	{
		if (timer != null)
		{
			timer.OnTimerComplete -= TimerComplete;
		}
		if (input != null)
		{
			input.OnCorrectSeries -= OnCorrectInput;
			input.OnDriveTouch -= OnDrive;
			input.OnTurnClick -= OnTurn;
		}
		SoundController.Instance.PlaySplashes(false);
	}
	
	void TimerComplete()
	{
		this.state = GameController.State.Played;
		SoundController.Instance.PlaySFX(SoundController.SFXClips.GoSignal);
		foreach (Swimmer current in this.swimmers)
		{
			current.AIStart();
		}
	}

	/// <summary>
	/// Splash sound keeps playing while any swimmer is in a state other than finish, waiting start
	/// or start. Everything after that runs only for the player's swimmer.
	/// </summary>
	protected virtual void OnSwimmerFinished(Swimmer player)
	{
		bool noneSwimming = true;
		foreach (Swimmer current in this.swimmers)
		{
			noneSwimming = (noneSwimming && (current.state == Swimmer.State.kFinish || current.state == Swimmer.State.kWaitingStart || current.state == Swimmer.State.kStart));
		}
		SoundController.Instance.PlaySplashes(!noneSwimming);
		if (player != this.playerSwimmer)
		{
			return;
		}
		this.state = GameController.State.End;
		if (this.mode == GamePlayMode.Championship)
		{
			float bestTime = this.currentStage.bestTime;
			// A stored best of 0 means no record yet, so the first finish always counts as a
			// record.
			bool isRecordBeat = bestTime == 0f || bestTime > this.gameTime;
			if (isRecordBeat)
			{
				this.currentStage.bestTime = this.gameTime;
			}
			// Place starts at 1 and rises by one for each opponent that has already finished or
			// whose AI time is below the player's. For example, with three opponents of which one
			// has finished, the player is second.
			int place = 1;
			foreach (Swimmer current in this.swimmers)
			{
				if (!current.Equals(this.playerSwimmer))
				{
					if (this.gameTime > current.GetAIGameTime() || current.state == Swimmer.State.kFinish)
					{
						place++;
					}
				}
			}
			int coins = -1;
			// Coins are paid only for a first win. A stage already won at place 1 pays nothing,
			// and coins stays -1 to mark "no coins".
			if (place == 1 && this.currentStage.place != 1)
			{
				coins = this.currentStage.settings.coins;
				PlayerAttributes.Instance.Coins += coins;
			}
			// Lower is better, and a negative stored place means unset, so only an improvement
			// overwrites it.
			if (this.currentStage.place > place || this.currentStage.place < 0)
			{
				this.currentStage.place = place;
			}
			PlayerAttributes.Instance.SetStageValue(this.currentStage);
			// -1 means no world record beaten, 2 means the men's record was beaten, and 1 means
			// only the women's record was beaten. Men's is tested first.
			int worldRecord = -1;
			if (this.currentStage.settings.mensWorldRecord > this.gameTime)
			{
				worldRecord = 2;
			}
			else if (this.currentStage.settings.womensWorldRecord > this.gameTime)
			{
				worldRecord = 1;
			}
		    PopUpWinChampiomShip popup = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.WinChampionship) as PopUpWinChampiomShip;
			popup.playerTime = this.gameTime;
			popup.newRecord = isRecordBeat;
			popup.diveTime = diveTime;
			popup.splitTime = splitTime;
			popup.turnTime = player.bestUnderwaterTime;
			popup.coins = coins;
			popup.place = place;
			popup.WorldRecord = worldRecord;
			popup.SetDescriptionValues(currentStage, gameTime, player.swimmingStyle);
			if (place == 1)
			{
				// Levels from 11 up map to leaderboards by level minus 11, so level 11 uses
				// leaderboard 0 and level 14 uses leaderboard 3.
				if (currentStage.level >= 11)
					GameCenterSingletone.Instance.ReportScore(gameTime, (LeaderboardType)(currentStage.level - 11));

				if (currentStage.level == 14)
				{
					SoundController.Instance.PlayBack(SoundController.BackClip.first_place_world);
				}
				else
				{
					SoundController.Instance.PlayBack(SoundController.BackClip.first_place);
				}
			}
			else
			{
				PlayerAttributes.ShopPromotionIndex++;
				SoundController.Instance.PlayBack(SoundController.BackClip.revelation_louder);
			}

		}
		else if (this.mode == GamePlayMode.Practice)
		{
			float bestTime = PlayerAttributes.PracticeBestTime;
			bool isRecordBeat = bestTime == 0f || bestTime > this.gameTime;
			if (isRecordBeat)
			{
				PlayerAttributes.PracticeBestTime = gameTime;
			}
			// Practice scores go to the leaderboard whose index is the style's ordinal.
			GameCenterSingletone.Instance.ReportScore(this.gameTime, (LeaderboardType)player.swimmingStyle);

		    PopUpWin popup = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Win) as PopUpWin;
			popup.playerTime = this.gameTime;
			popup.newRecord = isRecordBeat;
			popup.diveTime = diveTime;
			popup.splitTime = splitTime;
			popup.turnTime = player.bestUnderwaterTime;
		    // Practice has no stage, so an empty StageVal is passed.
		    popup.SetDescriptionValues(new StageVal(), gameTime, player.swimmingStyle);
			SoundController.Instance.PlayBack(SoundController.BackClip.first_place);
		}
	}

	#region Swimmers State

	protected void OnSwimmerChangeState(Swimmer player)
	{
		if (player.state == Swimmer.State.kFinish)
		{	
			OnSwimmerFinished(player);
		}
		else if (player.state == Swimmer.State.kTurn)
		{
			OnUpdateSwimmerStyle(player);
		}
		else if (player.state == Swimmer.State.kSwimming && player.loop == player.loopMax && mode == GamePlayMode.Championship)
		{
			WorldRecordLine(player);
		}
	}

	private void OnUpdateSwimmerStyle(Swimmer player)
	{
		if (player != playerSwimmer) return;
		input.UpdateLoop(player.loop);
		input.TurnButtonValue = 0f;
		input.UpdateControlls(player.swimmingStyle);
		// For loopMax 3 the split is taken when loop reaches 2.
		if (player.loop == (player.loopMax + 1) / 2)
		{
			splitTime = gameTime;
		}
	}

	#endregion
	
	/// <summary>
	/// dist is divided by the turn area length. The turn button fills up as the normalized distance
	/// drops. Bands: below 0.05 gives 3.0; 0.65 up to 0.85 gives 0.1; 0.28 up to 0.65 gives 1.0;
	/// below 0.28 or above 0.85 gives 1.5; exactly 0.85 keeps 0.5. For example, a distance of 0.7
	/// gives the shortest glide, 0.1. Branch order matters, because under 0.05 is caught before the
	/// under-0.28 branch.
	/// </summary>
	protected void OnCanTurn(float dist)
	{
		var distance = dist / Swimmer.PoolTurnAreaLength;
		input.TurnButtonValue = 1.0f - distance;
		var underwaterTime = 0.5f;
		if (distance < 0.05f)
		{
			underwaterTime = 3.0f;
		}
		else if (distance >= 0.65f && distance < 0.85f)
		{
			underwaterTime = 0.1f;
		}
		else if (distance >= 0.28f && distance < 0.65f)
		{
			underwaterTime = 1.0f;
		}
		else if (distance < 0.28f || distance > 0.85f)
		{
			underwaterTime = 1.5f;
		}
		if (playerSwimmer.isControlEnable())
		{
			playerSwimmer.underwaterTime = underwaterTime;
		}
	}

	private void WorldRecordLine(Swimmer player)
	{
		if (player != playerSwimmer) return;
		Vector3 pos = recordLine.transform.position;
		pos.x = player.transform.position.x - 7f;
		float span = pos.x + 5.25f;
		float time = (this.currentStage.settings.mensWorldRecord - this.gameTime);
		// A record time already passed leaves nothing to pace, and this check also avoids dividing
		// by zero.
		if (time <= 0)
		{
			return;
		}
		float velocity = span / time;
		if (velocity >= player.getMaxV() * 0.3f && velocity <= player.getMaxV() * 1.7f)
		{
			recordLine.transform.position = pos;
			recordLine.velocity = velocity;
			recordLine.gameObject.SetActive(true);
		}
	}

	private void OnTurn()
	{
		playerSwimmer.autopilot = true;
	}

	/// <summary>
	/// Returns true on a false start. Any dive before Played adds a 5-second penalty to the clock.
	/// Otherwise the player starts and the dive time is recorded.
	/// </summary>
	private bool OnDrive()
	{
		bool falseStart = this.state != GameController.State.Played;
		if (falseStart)
		{
			this.gameTime += 5f;
			this.message.ShowMessage("False start +5 sec!!!");
		}
		else
		{
			this.playerSwimmer.StartGame();
			this.diveTime = gameTime;
		}
		return falseStart;
	}

	private void OnCorrectInput(bool isCorrect)
	{
		// Input is ignored when there is no player yet or its control is disabled.
		if (this.playerSwimmer == null || !this.playerSwimmer.isControlEnable())
		{
			return;
		}
		if (isCorrect)
		{
			this.playerSwimmer.boostVelocity();
		}
		else
		{
			this.playerSwimmer.decreaseVelocity();
			if (this.playerSwimmer.swimmingStyle == SwimmingStyle.Butterfly || this.playerSwimmer.swimmingStyle == SwimmingStyle.Freestyle)
			{
			    message.ShowMessage("Wrong series");
			}
			else
			{
			    message.ShowMessage("Together smoothly and evenly");
			}
		}
	}

	/// <summary>
	/// The speed bar eases toward velocity / max speed by at most 0.3 per second. For example, with
	/// the bar at 0.2, a ratio of 0.8 and deltaTime 0.1, the bar moves to 0.23. Time.deltaTime is
	/// scaled, so the clock stops while timeScale is 0.
	/// </summary>
	private void Update()
	{
		if (this.state == GameController.State.Played)
		{
			this.gameTime += Time.deltaTime;
			if (playerSwimmer.state != Swimmer.State.kWaitingStart)
			{
				float speedBarValue = this.menusController.speedBarValue;
				float ratio = this.playerSwimmer.velocity / this.playerSwimmer.getMaxV();
				if (speedBarValue != ratio)
				{
					float maxStep = 0.3f * Time.deltaTime;
					if (maxStep >= Mathf.Abs(ratio - speedBarValue))
					{
						speedBarValue = ratio;
					}
					else
					{
						speedBarValue += maxStep * (ratio - speedBarValue) / Mathf.Abs(ratio - speedBarValue);
					}
					menusController.speedBarValue = speedBarValue;
				}
			}
		}
	}

	/// <summary>
	/// Ignored in multiplayer or after the race ends. A repeated pause or resume request does
	/// nothing because of the state checks.
	/// </summary>
	public void PauseGame(bool pauseStatus)
	{
		if (this.mode == GamePlayMode.Multiplayer || this.state == GameController.State.End)
		{
			return;
		}
		if (pauseStatus && this.state != GameController.State.Paused)
		{
			Time.timeScale = 0f;
			this.previousState = this.state;
			this.state = GameController.State.Paused;
		}
		else if (!pauseStatus && this.state == GameController.State.Paused)
		{
			Time.timeScale = 1f;
			this.state = this.previousState;
		}
	}

	/// <summary>
	/// When the app is backgrounded, only the pause popup is opened here; time is not frozen
	/// directly.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && this.state != GameController.State.Paused && this.state != GameController.State.End && this.mode != GamePlayMode.Multiplayer)
		{
		    PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Pause);
		}
	}

	public enum State
	{
		Paused,
		End,
		Played,
		WaitingStart
	}
}
