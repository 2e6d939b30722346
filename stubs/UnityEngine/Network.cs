// Stand-in for the engine's legacy networking (UnityEngine.Network): one copy of the program is the server, the others
// connect to it over TCP; RPCs, Network.Instantiate and OnSerializeNetworkView state pass through the server to every
// copy. Received messages are handled on the main thread once a frame by a pump object.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine {

	public static class Network {
		enum Kind : byte { Welcome, Call, Instantiate, State, Ping, Pong }

		/// <summary>Seconds between two state messages of a view, and between two pings.</summary>
		const double StateInterval = 1.0 / 15, PingInterval = 1;
		/// <summary>Views made by Network.Instantiate are numbered from here, per owner; scene views stay below.</summary>
		const int InstantiatedViews = 100000;

		static readonly ConcurrentQueue<Tuple<NetworkConnection, byte[]>> incoming = new ConcurrentQueue<Tuple<NetworkConnection, byte[]>>();
		static readonly List<NetworkConnection> clients = new List<NetworkConnection>();
		static readonly List<byte[]> buffered = new List<byte[]>();
		static readonly Dictionary<int, NetworkView> views = new Dictionary<int, NetworkView>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly HashSet<int> mutedGroups = new HashSet<int>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double clockOffset, nextState, nextPing;
		static TcpListener listener;
		static NetworkConnection server;
		static int maxClients, nextPlayer, nextView;
		static GameObject pump;

		public static NetworkPlayer player { get; private set; } = new NetworkPlayer(-1);
		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }

		/// <summary>Seconds on the server's clock: a client sets its clock from the server's when it joins.</summary>
		public static double time { get { return clock.Elapsed.TotalSeconds + clockOffset; } }

		/// <summary>While false, received messages wait (e.g. while a scene loads).</summary>
		public static bool isMessageQueueRunning { get; set; } = true;

		internal static int listenPort { get; private set; }

		public static void SetSendingEnabled(int group, bool enabled) {
			if (enabled)
				mutedGroups.Remove(group);
			else
				mutedGroups.Add(group);
		}

		/// <summary>The last round trip to that player in milliseconds (a client measures the one to the server).</summary>
		public static int GetLastPing(NetworkPlayer target) {
			if (server != null)
				return server.ping;
			NetworkConnection link = clients.Find(c => c.player == target);
			return link != null ? link.ping : 0;
		}

		/// <summary>Listens on this machine's loopback; port 0 lets the system choose (then read Network.player.port).</summary>
		public static NetworkConnectionError InitializeServer(int connections, int port, bool useNat) {
			Disconnect();
			var l = new TcpListener(IPAddress.Loopback, port);
			try {
				l.Start();
			}
			catch (SocketException) {
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			listener = l;
			listenPort = ((IPEndPoint)l.LocalEndpoint).Port;
			maxClients = connections;
			nextPlayer = 1;
			new Thread(() => Accept(l)) { IsBackground = true, Name = "Network accept" }.Start();
			Begin(NetworkPeerType.Server, new NetworkPlayer(0));
			return NetworkConnectionError.NoError;
		}

		/// <summary>Joins the server at that address; OnConnectedToServer is sent once the server has taken this copy in.</summary>
		public static NetworkConnectionError Connect(string address, int port) {
			Disconnect();
			var tcp = new TcpClient();
			try {
				tcp.Connect(IPAddress.Parse(address), port);
			}
			catch (SocketException) {
				tcp.Close();
				return NetworkConnectionError.ConnectionFailed;
			}
			server = new NetworkConnection(tcp, incoming) { player = new NetworkPlayer(0) };
			server.Start();
			Begin(NetworkPeerType.Connecting, new NetworkPlayer(-1));
			return NetworkConnectionError.NoError;
		}

		/// <summary>Closes every link at once; the other copies notice their link closing.</summary>
		public static void Disconnect() {
			if (listener != null)
				listener.Stop();
			if (server != null)
				server.Close();
			foreach (NetworkConnection c in clients)
				c.Close();
			listener = null;
			server = null;
			clients.Clear();
			buffered.Clear();
			Tuple<NetworkConnection, byte[]> dropped;
			while (incoming.TryDequeue(out dropped)) {
			}
			peerType = NetworkPeerType.Disconnected;
			player = new NetworkPlayer(-1);
			clockOffset = 0;
		}

		/// <summary>Makes the prefab here, owned by this copy, and in every other copy that made it too (also in those
		/// that join later); OnNetworkInstantiate is sent to the new object's scripts in each.</summary>
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) {
			GameObject original = GameObjectOf(prefab);
			prefabs[original.name] = original;
			Object clone = Object.Instantiate(prefab, position, rotation);
			var id = new NetworkViewID(InstantiatedViews * (player.index + 2) + ++nextView, player);
			NetworkView view = Spawned(GameObjectOf(clone), id, group);
			Send(Kind.Instantiate, RPCMode.OthersBuffered, id, group, w => {
				w.Write(original.name);
				Write(w, position);
				Write(w, new Vector3(rotation.x, rotation.y, rotation.z));
				w.Write(rotation.w);
				w.Write(group);
			});
			Call(view.gameObject, "OnNetworkInstantiate", new object[] { new NetworkMessageInfo(player, time) });
			return clone;
		}

		internal static void Register(NetworkView view) {
			if (view.viewID.id != 0)
				views[view.viewID.id] = view;
		}

		internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args) {
			Send(Kind.Call, mode, view.viewID, view.group, w => {
				w.Write(name);
				WriteArgs(w, args);
			});
			if (mode == RPCMode.All || (mode == RPCMode.Server && isServer))
				Call(view.gameObject, name, args);
		}

		/// <summary>Runs once a frame: handles what arrived, then pings and sends the state of this copy's views.</summary>
		internal static void Pump() {
			Tuple<NetworkConnection, byte[]> item;
			while (isMessageQueueRunning && incoming.TryDequeue(out item))
				Receive(item.Item1, item.Item2);
			if (peerType == NetworkPeerType.Disconnected)
				return;
			double now = clock.Elapsed.TotalSeconds;
			if (now >= nextPing) {
				nextPing = now + PingInterval;
				foreach (NetworkConnection link in Links())
					link.Send(Message(Kind.Ping, RPCMode.Server, default(NetworkViewID), w => w.Write(now)));
			}
			if (now >= nextState) {
				nextState = now + StateInterval;
				SendStates();
			}
		}

		static void Begin(NetworkPeerType type, NetworkPlayer me) {
			peerType = type;
			player = me;
			if (pump == null) {
				pump = new GameObject("Network");
				pump.AddComponent<NetworkPump>();
				Object.DontDestroyOnLoad(pump);
			}
		}

		static void Accept(TcpListener l) {
			try {
				while (true) {
					var link = new NetworkConnection(l.AcceptTcpClient(), incoming);
					incoming.Enqueue(Tuple.Create(link, NetworkConnection.Opened));
					link.Start();
				}
			}
			catch (Exception) {
			}
		}

		static NetworkConnection[] Links() {
			return server != null ? new[] { server } : clients.ToArray();
		}

		static void SendStates() {
			foreach (KeyValuePair<int, NetworkView> pair in views.ToArray()) {
				NetworkView view = pair.Value;
				if (view == null) {
					views.Remove(pair.Key);
					continue;
				}
				if (!view.isMine || !view.enabled)
					continue;
				var values = new List<float>();
				var info = new NetworkMessageInfo(player, time);
				Call(view.gameObject, "OnSerializeNetworkView", new object[] { new BitStream(values, true), info });
				if (values.Count > 0)
					Send(Kind.State, RPCMode.Others, view.viewID, view.group, w => {
						w.Write(info.timestamp);
						w.Write(values.Count);
						foreach (float v in values)
							w.Write(v);
					});
			}
		}

		/// <summary>A server passes what it sends to its clients; a client sends everything to the server, which passes it on.</summary>
		static void Send(Kind kind, RPCMode mode, NetworkViewID view, int group, Action<BinaryWriter> body) {
			if (mutedGroups.Contains(group) || (isServer && mode == RPCMode.Server))
				return;
			byte[] data = Message(kind, mode, view, body);
			if (isServer)
				Relay(data, mode, null);
			else if (server != null)
				server.Send(data);
		}

		static void Relay(byte[] data, RPCMode mode, NetworkConnection from) {
			if (mode == RPCMode.Server)
				return;
			if (mode == RPCMode.OthersBuffered)
				buffered.Add(data);
			foreach (NetworkConnection c in clients.ToArray())
				if (c != from)
					c.Send(data);
		}

		static byte[] Message(Kind kind, RPCMode mode, NetworkViewID view, Action<BinaryWriter> body) {
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write((byte)kind);
			w.Write(player.index);
			w.Write((byte)mode);
			w.Write(view.id);
			w.Write(view.owner.index);
			body(w);
			return stream.ToArray();
		}

		static void Receive(NetworkConnection link, byte[] data) {
			if (data == NetworkConnection.Opened) {
				Opened(link);
				return;
			}
			if (link != server && !clients.Contains(link))
				return;
			if (data == null) {
				Closed(link);
				return;
			}
			var r = new BinaryReader(new MemoryStream(data));
			var kind = (Kind)r.ReadByte();
			var sender = new NetworkPlayer(r.ReadInt32());
			var mode = (RPCMode)r.ReadByte();
			int viewNumber = r.ReadInt32();
			var id = new NetworkViewID(viewNumber, new NetworkPlayer(r.ReadInt32()));
			if (isServer && kind != Kind.Ping && kind != Kind.Pong)
				Relay(data, mode, link);
			NetworkView view;
			views.TryGetValue(id.id, out view);
			switch (kind) {
			case Kind.Welcome:
				player = new NetworkPlayer(r.ReadInt32());
				clockOffset = r.ReadDouble() - clock.Elapsed.TotalSeconds;
				peerType = NetworkPeerType.Client;
				Broadcast("OnConnectedToServer");
				break;
			case Kind.Ping:
				double sent = r.ReadDouble();
				link.Send(Message(Kind.Pong, RPCMode.Server, id, w => w.Write(sent)));
				break;
			case Kind.Pong:
				link.ping = (int)((clock.Elapsed.TotalSeconds - r.ReadDouble()) * 1000);
				break;
			case Kind.Call:
				string name = r.ReadString();
				object[] args = ReadArgs(r);
				if (view != null)
					Call(view.gameObject, name, args);
				break;
			case Kind.Instantiate:
				GameObject prefab;
				bool known = prefabs.TryGetValue(r.ReadString(), out prefab) && prefab != null;
				Vector3 position = ReadVector3(r), axis = ReadVector3(r);
				var rotation = new Quaternion(axis.x, axis.y, axis.z, r.ReadSingle());
				int group = r.ReadInt32();
				if (known) {
					view = Spawned(GameObjectOf(Object.Instantiate(prefab, position, rotation)), id, group);
					Call(view.gameObject, "OnNetworkInstantiate", new object[] { new NetworkMessageInfo(sender, time) });
				}
				break;
			case Kind.State:
				double timestamp = r.ReadDouble();
				var values = new List<float>();
				for (int n = r.ReadInt32(); n > 0; n--)
					values.Add(r.ReadSingle());
				if (view != null && !view.isMine)
					Call(view.gameObject, "OnSerializeNetworkView", new object[] { new BitStream(values, false), new NetworkMessageInfo(sender, timestamp) });
				break;
			}
		}

		/// <summary>A server takes a new client in: its number, the server's clock, then every buffered message.</summary>
		static void Opened(NetworkConnection link) {
			if (!isServer || clients.Count >= maxClients) {
				link.Close();
				return;
			}
			link.player = new NetworkPlayer(nextPlayer++);
			clients.Add(link);
			link.Send(Message(Kind.Welcome, RPCMode.Server, default(NetworkViewID), w => {
				w.Write(link.player.index);
				w.Write(time);
			}));
			foreach (byte[] data in buffered)
				link.Send(data);
			Broadcast("OnPlayerConnected", link.player);
		}

		static void Closed(NetworkConnection link) {
			if (link == server) {
				bool joined = isClient;
				Disconnect();
				// A server closes a link that it will not take in (a full room) before welcoming it.
				if (joined)
					Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
				else
					Broadcast("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
			}
			else {
				clients.Remove(link);
				link.Close();
				Broadcast("OnPlayerDisconnected", link.player);
			}
		}

		static NetworkView Spawned(GameObject go, NetworkViewID id, int group) {
			// A stand-in prefab is an inactive template; its copies play.
			go.SetActive(true);
			NetworkView view = go.GetComponent<NetworkView>() ?? go.AddComponent<NetworkView>();
			view.group = group;
			view.viewID = id;
			return view;
		}

		static GameObject GameObjectOf(Object o) {
			return o as GameObject ?? ((Component)o).gameObject;
		}

		/// <summary>Sends a message by name to every script of the scene, as the engine does for connection events.</summary>
		static void Broadcast(string name, params object[] args) {
			foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
				Lifecycle.Send((MonoBehaviour)o, name, args);
		}

		static void Call(GameObject go, string name, object[] args) {
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
				Lifecycle.Send(script, name, args);
		}

		static void WriteArgs(BinaryWriter w, object[] args) {
			w.Write(args.Length);
			foreach (object a in args) {
				if (a is int) {
					w.Write((byte)'i');
					w.Write((int)a);
				}
				else if (a is float) {
					w.Write((byte)'f');
					w.Write((float)a);
				}
				else if (a is string) {
					w.Write((byte)'s');
					w.Write((string)a);
				}
				else if (a is NetworkPlayer) {
					w.Write((byte)'p');
					w.Write(((NetworkPlayer)a).index);
				}
				else
					throw new ArgumentException("An RPC cannot carry " + a);
			}
		}

		static object[] ReadArgs(BinaryReader r) {
			var args = new object[r.ReadInt32()];
			for (int i = 0; i < args.Length; i++) {
				switch ((char)r.ReadByte()) {
				case 'i': args[i] = r.ReadInt32(); break;
				case 'f': args[i] = r.ReadSingle(); break;
				case 's': args[i] = r.ReadString(); break;
				default: args[i] = new NetworkPlayer(r.ReadInt32()); break;
				}
			}
			return args;
		}

		static void Write(BinaryWriter w, Vector3 v) {
			w.Write(v.x);
			w.Write(v.y);
			w.Write(v.z);
		}

		static Vector3 ReadVector3(BinaryReader r) {
			return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		}
	}

	/// <summary>Handles the network's messages once a frame, after the scripts' updates; going away ends the session.</summary>
	class NetworkPump : MonoBehaviour {
		void LateUpdate() {
			Network.Pump();
		}

		void OnDestroy() {
			Network.Disconnect();
		}
	}
}
