namespace UnityNetwork
{
	/// <summary>
	/// One message as it came off the wire: the bytes after the length header, starting with the id.
	/// </summary>
	public class NetPacket
	{
		public byte[] body;

		public NetPacket(byte[] body)
		{
			this.body = body;
		}
	}
}
