/*
 * Extends the race controller for networked play. Awake resumes network messaging and publishes a
 * static Instance. Start reuses the base setup and, in multiplayer, network-instantiates the local
 * swimmer and shows the stage popup, whose race callback reports readiness and shows a waiting
 * popup. NetworkManager events then drive the race: a Played game state starts the countdown, the
 * local finish sends the player's time and waits, and the End game state ranks that time against
 * the other players' reported times. OnPlayerInstantiate puts each networked swimmer into a
 * swimmers slot and labels it. In other modes the base behavior is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameControllerMultiplayer : GameController {
    /// <summary>
    /// Cleared in both OnDisable and OnDestroy.
    /// </summary>
    public static GameControllerMultiplayer Instance { get; protected set; }
    [SerializeField] private SwimmerMultiplayer prefabSwimmer;
    private WaitingPopUp waitPopUp;
    [SerializeField] private GameObject[] playersName;

    protected override void Awake() {
        base.Awake();

        // Resumes processing of queued network messages and enables sending for group 0, which the
        // swimmer is instantiated in.
        Network.isMessageQueueRunning = true;
        Network.SetSendingEnabled(0, true);
        Instance = this;
    }

    protected override void Start() {
        // In multiplayer, base Start leaves playerSwimmer null and CreatePlayer assigns it.
        base.Start();

        // Name labels stay hidden until OnPlayerInstantiate shows one per swimmer.
        foreach (var t in playersName) {
            t.SetActive(false);
        }

        if (mode != GamePlayMode.Multiplayer) {
            return;
        }

        CreatePlayer();

        // The HUD stays disabled until the network reports the Played state.
        menusController.enabled = false;
        var popUp = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Championship) as PopUpChampionship;
        popUp.Stage = currentStage;
        popUp.OnRace = () =>
        {
            waitPopUp = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Waiting) as WaitingPopUp;
            NetworkManager.Instance.PlayerReadyForGame();
        };
    }

    protected override void OnEnable() {
        base.OnEnable();
        NetworkManager.Instance.OnPlayerStateChange += OnPlayerStateChange;
        NetworkManager.Instance.OnStateChange += OnNetworkStateChange;
        NetworkManager.Instance.OnGameState += OnGameState;
    }

    protected override void OnDisable() {
        Instance = null;

        base.OnDisable();
        // Instance_NoCreate checks for the manager without creating it during teardown.
        if (NetworkManager.Instance_NoCreate != null) {
            NetworkManager.Instance.OnGameState -= OnGameState;
            NetworkManager.Instance.OnStateChange -= OnNetworkStateChange;
            NetworkManager.Instance.OnPlayerStateChange -= OnPlayerStateChange;

            ExitGame();
        }
    }

    /// <summary>
    /// The HUD is disabled at the finish in every mode.
    /// </summary>
    protected override void OnSwimmerFinished(Swimmer player) {
        menusController.enabled = false;
        if (mode == GamePlayMode.Multiplayer) {
            state = State.End;
            waitPopUp = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Waiting) as WaitingPopUp;
            // Only the time is sent here; place is worked out once the End game state arrives.
            NetworkManager.Instance.PlayerFinished(gameTime);
        }
        else {
            base.OnSwimmerFinished(player);
        }
    }

    private void OnPlayerStateChange(NetworkPlayer player, NetworkManager.State state) {
        if (state == NetworkManager.State.Disconected) {
            message.ShowMessage("One opponent dropped out\nof the race");
        }
    }

    private void ShowMultiplayerWin(int currentPlace) {
        waitPopUp.gameObject.SetActive(false);
        PopUpWinMultiplayer popup = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.WinMultiplayer) as PopUpWinMultiplayer;
        popup.playerTime = gameTime;
        popup.place = currentPlace;
        popup.SetDescriptionValues(currentStage, gameTime, playerSwimmer.swimmingStyle);

        SoundController.Instance.PlaySplashes(false);
        // Any place other than first uses the same second or third clip.
        SoundController.BackClip backClip = (currentPlace == 1 ? SoundController.BackClip.first_place : SoundController.BackClip.secon_third);
        SoundController.Instance.PlayBack(backClip);

        if (currentPlace > 1) {
            PlayerAttributes.ShopPromotionIndex++;
        }
    }

    private void CreatePlayer() {
        SwimmingStyle style = SwimmingStyle.Freestyle;

        switch (mode) {
            case GamePlayMode.Practice:
                break;
            case GamePlayMode.Championship:
                break;
            case GamePlayMode.Multiplayer:
                currentStage = PlayerAttributes.StageChoosed;
                style = currentStage.settings.swimmingStyles[0];
                // Spawned at the position of slot 0 in network group 0.
                var newPlayerSwimmer = Network.Instantiate(prefabSwimmer, swimmers[0].transform.position, Quaternion.identity, 0) as SwimmerMultiplayer;
                playerSwimmer = newPlayerSwimmer;
                
                var cameraFollow = Camera.main.GetComponent<CameraFollowController>();
                cameraFollow.target = newPlayerSwimmer.transform;

                playerSwimmer.currentLevelSettings = currentStage.settings;
                playerSwimmer.SetSwimmingStyle(style);
                break;
        }
        if (playerSwimmer != null) {
            playerSwimmer.OnStateChange += OnSwimmerChangeState;
            playerSwimmer.OnCanTurn += OnCanTurn;
        }

        // Outside multiplayer, style stays Freestyle.
        input.UpdateControlls(style);
    }

    /// <summary>
    /// The local player's swimmer goes to slot 0. Each other swimmer goes to its position in the
    /// player list, with the local player removed, plus one. For example, keys [A, local, B] become
    /// [A, B], so B goes to slot 2. swimmers and playersName need a slot for every player.
    /// </summary>
    public void OnPlayerInstantiate(SwimmerMultiplayer player) {
        int index = 0;
        var players = NetworkManager.Instance.players;
        if (player.theOwner != Network.player) {
            var list = players.Keys.ToList();
            list.Remove(Network.player);
            index = list.FindIndex(x => x.Equals(player.theOwner)) + 1;
        }

        player.CopyTransform(swimmers[index].transform);
        // Replaces the scene's placeholder swimmer in the list.
        swimmers[index] = player;
        string name = players[player.theOwner].name;
        name = string.IsNullOrEmpty(name) ? "Player" : name;
        // An empty name becomes "Player", names are cut to 19 characters, and opponents get an
        // "(Op.n)" tag.
        name = name.Length > 19 ? name.Substring(0, 19) : name;

        if (index != 0) {
            name = name + "(Op." + index + ")";
        }
        var nameObject = playersName[index];
        nameObject.SetActive(true);
        tk2dTextMesh textMesh = nameObject.GetComponentInChildren<tk2dTextMesh>();
        textMesh.text = name;
    }

    private void OnGameState(GameController.State state) {
        // A Played state arriving after the local finish is ignored, so the countdown does not
        // restart.
        if (state == GameController.State.Played && this.state != GameController.State.End) {
            waitPopUp.gameObject.SetActive(false);
            menusController.enabled = true;
            timer.StartTimer();
            this.state = GameController.State.WaitingStart;
        }
        else if (state == GameController.State.End) {
            // Each other player whose reported time is below gameTime pushes the local player down
            // one place. Ties do not count.
            int place = 1;
            foreach (var item in NetworkManager.Instance.players) {
                if (item.Key.Equals(Network.player)) {
                    continue;
                }
                if (gameTime > item.Value.time) {
                    place++;
                }
            }
            ShowMultiplayerWin(place);
        }
    }

    private void ExitGame() {
        // The handler is removed before Disconnect, so the disconnect this triggers is not handled
        // as a lost connection.
        NetworkManager.Instance.OnStateChange -= OnNetworkStateChange;
        NetworkManager.Instance.Disconnect();
    }

    private void OnNetworkStateChange(NetworkManager.State state) {
        // Any network state change disables the HUD.
        menusController.enabled = false;
        if (state == NetworkManager.State.Disconected) {
            PopUpNavigation.Instance.ShowPopUp(PopUpTypes.LostConnection);
        }
    }

    public void OnDestroy() {
        Instance = null;
    }

}
