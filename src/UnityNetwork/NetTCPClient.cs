using System;
using System.Net.Sockets;
using System.Threading;

namespace UnityNetwork
{
	/// <summary>
	/// The TCP link to the hall and game server. Received messages, and the connection events
	/// 1 (connected), 2 (attempt failed) and 3 (lost), go to NetworkManager's queue. Disconnect
	/// closes quietly, without an event. _socket stays set once a connection was tried, so that
	/// its Connected can always be asked.
	/// </summary>
	public class NetTCPClient
	{
		public Socket _socket;
		bool closing;

		public bool Connect(string ip, int port)
		{
			Disconnect(0);
			closing = false;
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			_socket = socket;
			try
			{
				if (!socket.ConnectAsync(ip, port).Wait(5000))
				{
					throw new SocketException((int)SocketError.TimedOut);
				}
			}
			catch (Exception)
			{
				socket.Close();
				PushPacket((int)MessageIdentifiers.ID.CONNECTION_ATTEMPT_FAILED, string.Empty);
				return false;
			}
			PushPacket((int)MessageIdentifiers.ID.CONNECTION_REQUEST_ACCEPTED, string.Empty);
			Thread thread = new Thread(() => Receive(socket));
			thread.IsBackground = true;
			thread.Start();
			return true;
		}

		void Receive(Socket socket)
		{
			try
			{
				byte[] header = new byte[NetBitStream.HEADER];
				while (ReadFully(socket, header))
				{
					int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
					byte[] body = new byte[length];
					if (!ReadFully(socket, body))
					{
						break;
					}
					NetworkManager.AddPacket(new NetPacket(body));
				}
			}
			catch (Exception)
			{
			}
			if (!closing && socket == _socket)
			{
				PushPacket((int)MessageIdentifiers.ID.CONNECTION_LOST, string.Empty);
			}
		}

		static bool ReadFully(Socket socket, byte[] buffer)
		{
			int got = 0;
			while (got < buffer.Length)
			{
				int n = socket.Receive(buffer, got, buffer.Length - got, SocketFlags.None);
				if (n <= 0)
				{
					return false;
				}
				got += n;
			}
			return true;
		}

		public void Send(NetBitStream stream)
		{
			if (_socket == null || !_socket.Connected)
			{
				UnityEngine.Debug.Log("not connected: message dropped");
				return;
			}
			try
			{
				_socket.Send(stream.BYTES);
			}
			catch (SocketException e)
			{
				UnityEngine.Debug.Log(e.Message);
			}
		}

		/// <summary>
		/// Queues a message as if it had come from the server.
		/// </summary>
		public void PushPacket(int id, string text)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt(id);
			stream.WriteString(text);
			stream.EncodeHeader();
			byte[] body = new byte[stream.BYTES.Length - NetBitStream.HEADER];
			Array.Copy(stream.BYTES, NetBitStream.HEADER, body, 0, body.Length);
			NetworkManager.AddPacket(new NetPacket(body));
		}

		public void Disconnect(int reason)
		{
			closing = true;
			if (_socket != null)
			{
				_socket.Close();
			}
		}
	}
}
