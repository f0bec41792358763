using System.Collections.Concurrent;

namespace UnityNetwork
{
	/// <summary>
	/// Holds the packets the network thread received, for the game thread to take in order.
	/// </summary>
	public class NetworkManager
	{
		static ConcurrentQueue<NetPacket> packets = new ConcurrentQueue<NetPacket>();

		/// <summary>
		/// Called from the receiving thread.
		/// </summary>
		public static void AddPacket(NetPacket packet)
		{
			packets.Enqueue(packet);
		}

		/// <summary>
		/// The oldest waiting packet, or null when none waits.
		/// </summary>
		public NetPacket GetPacket()
		{
			NetPacket packet;
			return packets.TryDequeue(out packet) ? packet : null;
		}

		public virtual void Update()
		{
		}
	}
}
