// Part of the stand-in for the engine's legacy networking (UnityEngine): one TCP link to another copy. A background
// thread reads its length-prefixed messages into the queue that Network handles on the main thread.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine {

	class NetworkConnection {
		/// <summary>Queued when a server accepts a link; a null message is queued when a link closes.</summary>
		public static readonly byte[] Opened = new byte[0];

		readonly TcpClient tcp;
		readonly Stream stream;
		readonly ConcurrentQueue<Tuple<NetworkConnection, byte[]>> queue;

		/// <summary>The player at the other end, and the last measured round trip in milliseconds.</summary>
		public NetworkPlayer player;
		public int ping;

		public NetworkConnection(TcpClient tcp, ConcurrentQueue<Tuple<NetworkConnection, byte[]>> queue) {
			this.tcp = tcp;
			this.queue = queue;
			tcp.NoDelay = true;
			stream = tcp.GetStream();
		}

		public void Start() {
			new Thread(Read) { IsBackground = true, Name = "Network read" }.Start();
		}

		void Read() {
			try {
				var reader = new BinaryReader(stream);
				while (true) {
					int length = reader.ReadInt32();
					byte[] data = reader.ReadBytes(length);
					if (data.Length < length)
						break;
					queue.Enqueue(Tuple.Create(this, data));
				}
			}
			catch (Exception) {
			}
			queue.Enqueue(Tuple.Create(this, (byte[])null));
		}

		/// <summary>A failed write closes the link; its reading thread then reports it.</summary>
		public void Send(byte[] data) {
			var framed = new byte[data.Length + 4];
			BitConverter.GetBytes(data.Length).CopyTo(framed, 0);
			data.CopyTo(framed, 4);
			try {
				stream.Write(framed, 0, framed.Length);
			}
			catch (Exception) {
				tcp.Close();
			}
		}

		public void Close() {
			tcp.Close();
		}
	}
}
