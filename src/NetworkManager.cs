using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityEngine;

/// <summary>
/// Keeps the multiplayer room: hosts one or finds and joins one, holds every player's info and tells
/// the screens and the race what happens. The host keeps the table of players, passes each change
/// to everyone and says when all are ready (Played) and when all have finished (End).
/// </summary>
public class NetworkManager : Singleton<NetworkManager> {

	public enum State {
		Disconected,
		Searching,
		Server,
		Client,
		Connected,
		Ready,
		Finished
	}

	/// <summary>
	/// What every copy knows of a player: name, gear levels, race time and state in the room.
	/// </summary>
	public class PlayerInfo {
		public string	name;
		public int		goggles;
		public int		cap;
		public int		suit;
		public float	time;
		public State	state;
	}

	/// <summary>
	/// The room holds the host and two more, one a lane.
	/// </summary>
	const int MaxClients			= 2;
	const double AnnounceInterval	= 1;
	/// <summary>
	/// The manager's own view, the same in every copy.
	/// </summary>
	const int ViewId				= 1;

	#region Event
	/// <summary>
	/// This copy's state: Searching, Server, Client or Disconected.
	/// </summary>
	public event Action<State>					OnStateChange;
	/// <summary>
	/// A player joined or changed (Connected, Ready, Finished) or left (Disconected).
	/// </summary>
	public event Action<NetworkPlayer, State>	OnPlayerStateChange;
	public event Action<GameController.State>	OnGameState;
	/// <summary>
	/// The host started the room with this level.
	/// </summary>
	public event Action<int>					OnStartRoom;
	#endregion

	/// <summary>
	/// Every player of the room by peer; on the host, the host comes first.
	/// </summary>
	public Dictionary<NetworkPlayer, PlayerInfo> players = new Dictionary<NetworkPlayer, PlayerInfo>();

	public State state { get; private set; }

	private UDPBroadcast	broadcast;
	private double			nextAnnounce;
	private bool			roomStarted;
	private bool			played;
	private bool			ended;

	public static bool IsNetworkEnable {
		get { return Network.isServer || Network.isClient; }
	}

	#region Template

	protected override void Awake() {
		base.Awake();
		DontDestroyOnLoad(gameObject);
		NetworkView view = gameObject.AddComponent<NetworkView>();
		view.viewID = new NetworkViewID(ViewId);
	}

	/// <summary>
	/// The host announces its room until it starts; a searching copy joins the first host it hears.
	/// </summary>
	void Update() {
		if (broadcast == null)
			return;
		if (state == State.Server && Network.time >= nextAnnounce) {
			nextAnnounce = Network.time + AnnounceInterval;
			broadcast.Announce(Network.player.port);
		}
		IPEndPoint host;
		if (state == State.Searching && broadcast.FindHost(out host)
			&& Network.Connect(host.Address.ToString(), host.Port) == NetworkConnectionError.NoError) {
			broadcast.Close();
			broadcast = null;
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		Close();
	}

	#endregion

	#region Room

	public void StartServer() {
		Close();
		Network.isMessageQueueRunning = true;
		if (Network.InitializeServer(MaxClients, 0, false) != NetworkConnectionError.NoError) {
			SetState(State.Disconected);
			return;
		}
		players.Add(Network.player, MyInfo(State.Connected, 0));
		broadcast = new UDPBroadcast();
		nextAnnounce = 0;
		SetState(State.Server);
	}

	/// <summary>
	/// Searches for a host and joins the first one found; Client follows once it has taken this copy in.
	/// </summary>
	public void RefreshHostList() {
		Close();
		Network.isMessageQueueRunning = true;
		broadcast = new UDPBroadcast();
		SetState(State.Searching);
	}

	/// <summary>
	/// The host starts the race of that level in every copy.
	/// </summary>
	public void StartRoom(int level) {
		if (Network.isServer)
			GetComponent<NetworkView>().RPC("RoomStarted", RPCMode.All, level);
	}

	public void PlayerReadyForGame() {
		SendMyInfo(State.Ready, 0);
	}

	public void PlayerFinished(float time) {
		SendMyInfo(State.Finished, time);
	}

	/// <summary>
	/// Sends this player's gear levels again, e.g. after a purchase.
	/// </summary>
	public void UpdateItems() {
		PlayerInfo me;
		if (players.TryGetValue(Network.player, out me))
			SendMyInfo(me.state, me.time);
	}

	/// <summary>
	/// Leaves the room; the others see this player leave (or, when this is the host, lose the room).
	/// </summary>
	public void Disconnect() {
		bool wasConnected = state != State.Disconected;
		Close();
		if (wasConnected)
			SetState(State.Disconected);
	}

	#endregion

	#region Function

	private void Close() {
		if (broadcast != null)
			broadcast.Close();
		broadcast = null;
		Network.Disconnect();
		players.Clear();
		roomStarted = false;
		state = State.Disconected;
	}

	private void SetState(State value) {
		state = value;
		if (OnStateChange != null)
			OnStateChange(value);
	}

	private PlayerInfo MyInfo(State playerState, float time) {
		PlayerInfo info = new PlayerInfo();
		info.name		= PlayerAttributes.PlayerName;
		info.goggles	= PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Goggles);
		info.cap		= PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Cap);
		info.suit		= PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Suits);
		info.time		= time;
		info.state		= playerState;
		return info;
	}

	/// <summary>
	/// The host takes its own change at once; a client sends it to the host, which passes it on.
	/// </summary>
	private void SendMyInfo(State playerState, float time) {
		if (!IsNetworkEnable)
			return;
		PlayerInfo me = MyInfo(playerState, time);
		if (Network.isServer)
			SetPlayer(Network.player, me.name, me.goggles, me.cap, me.suit, me.time, (int)me.state);
		else
			GetComponent<NetworkView>().RPC("SetPlayer", RPCMode.Server, Network.player, me.name, me.goggles, me.cap, me.suit, me.time, (int)me.state);
	}

	/// <summary>
	/// The host passes a player to everyone; a newcomer first gets everyone already in the room.
	/// </summary>
	private void PassOn(NetworkPlayer player, PlayerInfo info) {
		GetComponent<NetworkView>().RPC("SetPlayer", RPCMode.Others, player, info.name, info.goggles, info.cap, info.suit, info.time, (int)info.state);
	}

	/// <summary>
	/// Only the host decides: Played once every player is ready, End once every player has finished.
	/// </summary>
	private void CheckGameState() {
		if (!Network.isServer || !roomStarted)
			return;
		if (!played && players.Values.All(p => p.state == State.Ready)) {
			played = true;
			GetComponent<NetworkView>().RPC("GameState", RPCMode.All, (int)GameController.State.Played);
		}
		if (!ended && players.Values.All(p => p.state == State.Finished)) {
			ended = true;
			GetComponent<NetworkView>().RPC("GameState", RPCMode.All, (int)GameController.State.End);
		}
	}

	#endregion

	#region RPC

	[RPC]
	void SetPlayer(NetworkPlayer player, string name, int goggles, int cap, int suit, float time, int playerState) {
		if (Network.isServer && !players.ContainsKey(player)) {
			foreach (var item in players)
				PassOn(item.Key, item.Value);
		}
		PlayerInfo info	= new PlayerInfo();
		info.name		= name;
		info.goggles	= goggles;
		info.cap		= cap;
		info.suit		= suit;
		info.time		= time;
		info.state		= (State)playerState;
		players[player]	= info;
		if (Network.isServer)
			PassOn(player, info);
		if (OnPlayerStateChange != null)
			OnPlayerStateChange(player, info.state);
		CheckGameState();
	}

	[RPC]
	void PlayerLeft(NetworkPlayer player) {
		if (players.Remove(player) && OnPlayerStateChange != null)
			OnPlayerStateChange(player, State.Disconected);
	}

	/// <summary>
	/// Every copy loads the race; messages wait until the race scene runs them again.
	/// </summary>
	[RPC]
	void RoomStarted(int level) {
		roomStarted	= true;
		played		= false;
		ended		= false;
		foreach (PlayerInfo info in players.Values) {
			info.state	= State.Connected;
			info.time	= 0;
		}
		if (broadcast != null)
			broadcast.Close();
		broadcast = null;
		Network.isMessageQueueRunning = false;
		if (OnStartRoom != null)
			OnStartRoom(level);
	}

	[RPC]
	void GameState(int gameState) {
		if (OnGameState != null)
			OnGameState((GameController.State)gameState);
	}

	#endregion

	#region Network messages

	void OnConnectedToServer() {
		players.Clear();
		SetState(State.Client);
		SendMyInfo(State.Connected, 0);
	}

	void OnPlayerDisconnected(NetworkPlayer player) {
		GetComponent<NetworkView>().RPC("PlayerLeft", RPCMode.All, player);
		CheckGameState();
	}

	void OnDisconnectedFromServer(NetworkDisconnection info) {
		Disconnect();
	}

	/// <summary>
	/// The host refused this copy, e.g. its room is full.
	/// </summary>
	void OnFailedToConnect(NetworkConnectionError error) {
		Disconnect();
	}

	#endregion
}
