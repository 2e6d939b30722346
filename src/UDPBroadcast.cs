using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Announces a hosted room and finds one over UDP. The address is the setting SWIM_BROADCAST_ADDRESS
/// (default 127.255.255.255: every copy on this machine), the port SWIM_BROADCAST_PORT (default 25002).
/// </summary>
public class UDPBroadcast {

	const string Tag				= "SwimRoom";
	const int DefaultPort			= 25002;

	private UdpClient udp;

	public static IPAddress Address {
		get {
			string value = Environment.GetEnvironmentVariable("SWIM_BROADCAST_ADDRESS");
			return IPAddress.Parse(string.IsNullOrEmpty(value) ? "127.255.255.255" : value);
		}
	}

	public static int Port {
		get {
			int port;
			return int.TryParse(Environment.GetEnvironmentVariable("SWIM_BROADCAST_PORT"), out port) ? port : DefaultPort;
		}
	}

	/// <summary>
	/// Rooms can be found when an interface that reaches the broadcast address is up: loopback when
	/// the address is this machine, any other one for a network.
	/// </summary>
	public static bool IsNetworkAvailable() {
		return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
			&& (n.NetworkInterfaceType != NetworkInterfaceType.Loopback || IPAddress.IsLoopback(Address)));
	}

	public static bool IsInternetAvailable {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	/// <summary>
	/// Tells the searching copies that a room waits on this TCP port.
	/// </summary>
	public void Announce(int gamePort) {
		if (udp == null) {
			udp = new UdpClient();
			udp.EnableBroadcast = true;
		}
		byte[] data = Encoding.ASCII.GetBytes(Tag + " " + gamePort);
		udp.Send(data, data.Length, new IPEndPoint(Address, Port));
	}

	/// <summary>
	/// Listens for announcements without waiting; true with the host's address and TCP port once one came.
	/// </summary>
	public bool FindHost(out IPEndPoint host) {
		host = null;
		if (udp == null) {
			udp = new UdpClient();
			// Several copies on one machine may search at once.
			udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			udp.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
		}
		while (host == null && udp.Available > 0) {
			IPEndPoint from = null;
			string[] words = Encoding.ASCII.GetString(udp.Receive(ref from)).Split(' ');
			int gamePort;
			if (words.Length == 2 && words[0] == Tag && int.TryParse(words[1], out gamePort))
				host = new IPEndPoint(from.Address, gamePort);
		}
		return host != null;
	}

	public void Close() {
		if (udp != null)
			udp.Close();
		udp = null;
	}
}
