/*
 * Keeps one TCP connection at a time and turns its byte stream into whole frames. Connect starts a
 * background thread that connects, raises connected and then reads frames into a queue until the
 * stream ends or fails. The main side drains that queue with GetCommand and writes with
 * SendCommand. The socket, the status and the queue change only under the lock on mFrames, and
 * each thread carries its own socket, so a thread whose socket has been replaced leaves the
 * current state alone. The static helpers pack and unpack bodies at a moving position.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GARSARA.Net
{
    /// <summary>
    /// TCP client of the ATT hall and game servers. A frame is [u2 cmd][u2 length][body]; numbers are
    /// big-endian and strings are UTF-8 ending in a 0 byte. Connect returns at once (status is
    /// Connecting until the socket is up); a receive thread queues whole frames for GetCommand.
    /// </summary>
    public class Network
    {
        public delegate void BasicEvent();

        public enum State
        {
            Disconnected,
            Connecting,
            Connected,
        }

        public event BasicEvent connected;
        public event BasicEvent disconnected;

        Socket mSocket;
        State mStatus = State.Disconnected;
        readonly Queue<byte[]> mFrames = new Queue<byte[]>();

        public string ipAddress { get; private set; }
        public State status { get { return mStatus; } }

        public void Connect(string ip, ushort port)
        {
            // Closing the old socket first makes its thread fail and find itself replaced, so that
            // thread raises no second disconnected.
            Disconnect();
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            lock (mFrames)
            {
                mFrames.Clear();
                mSocket = socket;
                ipAddress = ip;
                mStatus = State.Connecting;
            }
            // The blocking connect runs on this thread so Connect returns at once; as a background
            // thread it does not keep the process alive.
            new Thread(() => Receive(socket, ip, port)) { IsBackground = true }.Start();
        }

        public void Disconnect()
        {
            Close(mSocket);
        }

        void Receive(Socket socket, string ip, ushort port)
        {
            try
            {
                socket.Connect(ip, port);
                lock (mFrames)
                {
                    // Disconnect or a new Connect came while this socket was connecting, so this
                    // thread leaves without raising connected.
                    if (mSocket != socket) return;
                    mStatus = State.Connected;
                }
                // Raised on the receive thread, not on Unity's main thread.
                if (connected != null) connected();
                byte[] head = new byte[4];
                while (Read(socket, head, 0, 4))
                {
                    // Offset 2 is the length field: a head of 00 05 00 03 gives a 7-byte frame.
                    ushort n = 2;
                    byte[] frame = new byte[4 + UcToU2(head, ref n)];
                    Array.Copy(head, frame, 4);
                    if (!Read(socket, frame, 4, frame.Length - 4)) break;
                    lock (mFrames) mFrames.Enqueue(frame);
                }
            }
            catch (Exception) { }
            // Reached at end of stream or on any error; Close does nothing if this socket was
            // already replaced.
            Close(socket);
        }

        static bool Read(Socket socket, byte[] buf, int offset, int count)
        {
            // Receive may return fewer bytes than asked, so it loops; 0 means the peer closed.
            for (int n; count > 0; offset += n, count -= n)
            {
                if ((n = socket.Receive(buf, offset, count, SocketFlags.None)) <= 0) return false;
            }
            return true;
        }

        void Close(Socket socket)
        {
            bool was;
            lock (mFrames)
            {
                if (socket == null || mSocket != socket) return;
                // Only a connection that was up raises disconnected, and only once, since a second
                // Close finds mSocket changed.
                was = mStatus == State.Connected;
                mSocket = null;
                mStatus = State.Disconnected;
            }
            socket.Close();
            if (was && disconnected != null) disconnected();
        }

        /// <summary>
        /// Copies the next received frame, header included, into buf (grown when it is too small)
        /// and returns its command; COMMAND_ID.IDLE when none is waiting.
        /// </summary>
        public int GetCommand(ref byte[] buf)
        {
            byte[] frame;
            lock (mFrames)
            {
                if (mFrames.Count == 0) return (int)COMMAND_ID.IDLE;
                frame = mFrames.Dequeue();
            }
            // buf may stay longer than the frame, so callers read the length from the header.
            if (buf.Length < frame.Length) buf = new byte[frame.Length];
            Array.Copy(frame, buf, frame.Length);
            ushort n = 0;
            return UcToU2(frame, ref n);
        }

        public void SendCommand(CmdType cmd, byte[] buf, ushort len)
        {
            SendCommand((ushort)cmd, buf, len);
        }

        public void SendCommand(ushort cmd, byte[] buf, ushort len)
        {
            Socket socket = mSocket;
            // Nothing is sent, and no error is given, unless connected.
            if (socket == null || mStatus != State.Connected) return;
            byte[] frame = new byte[4 + len];
            ushort n = 0;
            U2ToUc(cmd, frame, ref n);
            U2ToUc(len, frame, ref n);
            Array.Copy(buf, 0, frame, 4, len);
            try
            {
                socket.Send(frame);
            }
            catch (Exception)
            {
                Close(socket);
            }
        }

        //--------------------------------------------------
        // 编码 / 解码
        //--------------------------------------------------
        public static void U2ToUc(ushort value, byte[] buf, ref ushort pos)
        {
            // Big-endian: 0x1234 becomes 12 34, and pos moves on by 2.
            buf[pos++] = (byte)(value >> 8);
            buf[pos++] = (byte)value;
        }

        public static ushort UcToU2(byte[] buf, ref ushort pos)
        {
            ushort value = (ushort)((buf[pos] << 8) | buf[pos + 1]);
            pos += 2;
            return value;
        }

        public static void S4ToUc(int value, byte[] buf, ref ushort pos)
        {
            for (int i = 24; i >= 0; i -= 8)
                buf[pos++] = (byte)(value >> i);
        }

        public static int UcToS4(byte[] buf, ref ushort pos)
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
                value = (value << 8) | buf[pos++];
            return value;
        }

        public static void StringToUc(string value, byte[] buf, ref ushort pos)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            Array.Copy(bytes, 0, buf, pos, bytes.Length);
            pos += (ushort)bytes.Length;
            // The terminating 0 that UcToString stops at.
            buf[pos++] = 0;
        }

        public static string UcToString(byte[] buf, ref ushort pos)
        {
            // Reads up to the 0 byte or the buffer's end, then skips the 0: "ab" followed by 0 at
            // pos 0 gives "ab" and pos 3.
            int start = pos;
            while (pos < buf.Length && buf[pos] != 0) pos++;
            string value = Encoding.UTF8.GetString(buf, start, pos - start);
            pos++;
            return value;
        }
    }
}
