using System;
using System.Collections.Generic;
using System.Text;

namespace UnityNetwork
{
	/// <summary>
	/// A message in the hall and game framing: a 4-byte body length, then the body, which is the
	/// message id and the fields in order. Ints are 4 bytes, big-endian; a string is its UTF-8
	/// byte count as an int, then the bytes.
	/// </summary>
	public class NetBitStream
	{
		public const int HEADER = 4;

		List<byte> body = new List<byte>();
		byte[] bytes;
		int read;

		/// <summary>
		/// The whole message, header included, once EncodeHeader has run.
		/// </summary>
		public byte[] BYTES
		{
			get { return bytes; }
		}

		public void WriteInt(int value)
		{
			body.Add((byte)(value >> 24));
			body.Add((byte)(value >> 16));
			body.Add((byte)(value >> 8));
			body.Add((byte)value);
		}

		public void WriteString(string value)
		{
			byte[] data = Encoding.UTF8.GetBytes(value ?? string.Empty);
			WriteInt(data.Length);
			body.AddRange(data);
		}

		public void EncodeHeader()
		{
			NetBitStream header = new NetBitStream();
			header.WriteInt(body.Count);
			header.body.AddRange(body);
			bytes = header.body.ToArray();
		}

		/// <summary>
		/// Starts reading a received packet; id is the message id.
		/// </summary>
		public void BeginRead(NetPacket packet, out int id)
		{
			bytes = packet.body;
			read = 0;
			ReadInt(out id);
		}

		public void ReadInt(out int value)
		{
			if (read + 4 > bytes.Length)
			{
				throw new IndexOutOfRangeException("message too short");
			}
			value = (bytes[read] << 24) | (bytes[read + 1] << 16) | (bytes[read + 2] << 8) | bytes[read + 3];
			read += 4;
		}

		public void ReadString(out string value)
		{
			int length;
			ReadInt(out length);
			if (length < 0 || read + length > bytes.Length)
			{
				throw new IndexOutOfRangeException("message too short");
			}
			value = Encoding.UTF8.GetString(bytes, read, length);
			read += length;
		}
	}
}
