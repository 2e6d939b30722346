// Stand-in for the engine's NetworkView (UnityEngine): names an object in every copy, sends its RPCs and, for its
// owner, the state its scripts write in OnSerializeNetworkView.
namespace UnityEngine {

	public class NetworkView : Behaviour {
		NetworkViewID id;

		/// <summary>Setting it makes the view reachable from the other copies.</summary>
		public NetworkViewID viewID {
			get { return id; }
			set {
				id = value;
				Network.Register(this);
			}
		}

		/// <summary>Messages of a group can be held back with Network.SetSendingEnabled.</summary>
		public int group;

		public NetworkPlayer owner { get { return id.owner; } }

		public bool isMine { get { return id.owner == Network.player; } }

		/// <summary>Calls the method of that name on this object's scripts in the copies that mode names.</summary>
		public void RPC(string name, RPCMode mode, params object[] args) {
			Network.SendRPC(this, name, mode, args);
		}
	}
}
