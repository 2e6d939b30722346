// Stand-in for the engine's legacy networking types (UnityEngine): players, view ids, RPC modes, message info, the state stream.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>A peer of the session: the server is 0, clients get 1, 2, ... as they join.</summary>
	public struct NetworkPlayer {
		internal readonly int index;

		internal NetworkPlayer(int index) { this.index = index; }

		/// <summary>The port this copy listens on, for the local player of a server; else 0.</summary>
		public int port { get { return this == Network.player && Network.isServer ? Network.listenPort : 0; } }

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object other) { return other is NetworkPlayer && ((NetworkPlayer)other).index == index; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	/// <summary>Names a NetworkView in every copy. Scene views take a fixed number below 100000, the same in every
	/// copy; Network.Instantiate numbers the views it makes from their owner.</summary>
	public struct NetworkViewID {
		internal readonly int id;
		internal readonly NetworkPlayer ownerPlayer;

		/// <summary>A scene view's id (owned by the server).</summary>
		public NetworkViewID(int sceneId) : this(sceneId, new NetworkPlayer(0)) { }
		internal NetworkViewID(int id, NetworkPlayer owner) { this.id = id; ownerPlayer = owner; }

		public NetworkPlayer owner { get { return ownerPlayer; } }
	}

	public enum RPCMode { Server, Others, OthersBuffered, All }

	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed, TooManyConnectedPlayers }

	public enum NetworkDisconnection { LostConnection }

	/// <summary>Marks a method that other copies may call through NetworkView.RPC.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	/// <summary>Who sent a message and when (the sender's Network.time).</summary>
	public struct NetworkMessageInfo {
		readonly NetworkPlayer from;
		readonly double time;

		internal NetworkMessageInfo(NetworkPlayer sender, double timestamp) {
			from = sender;
			time = timestamp;
		}

		public NetworkPlayer sender { get { return from; } }
		public double timestamp { get { return time; } }
	}

	/// <summary>The values OnSerializeNetworkView writes in the owner's copy and reads, in the same order, in the others.</summary>
	public class BitStream {
		internal readonly List<float> values;
		int next;

		internal BitStream(List<float> values, bool writing) {
			this.values = values;
			isWriting = writing;
		}

		public bool isWriting { get; private set; }

		public void Serialize(ref float value) {
			if (isWriting)
				values.Add(value);
			else if (next < values.Count)
				value = values[next++];
		}

		public void Serialize(ref Vector3 value) {
			float x = value.x, y = value.y, z = value.z;
			Serialize(ref x);
			Serialize(ref y);
			Serialize(ref z);
			value = new Vector3(x, y, z);
		}
	}
}
