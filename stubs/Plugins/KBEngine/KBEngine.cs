// Stand-in for the KBEngine client plug-in. The game uses it only when playShareData.USING_KBE,
// which is false: a plain stand-in that connects nowhere and logs.
using System;

namespace KBEngine
{
    public class NetworkInterface
    {
        public delegate void ConnectCallback(string ip, int port, bool success, object userData);
        public void connectTo(string ip, int port, ConnectCallback callback, object userData) => callback(ip, port, false, userData);
        public void send(byte[] data) { }
        public void process() { }
        public void close() { }
    }

    public static class Event
    {
        public static void registerIn(string eventName, object obj, string funcName) { }
        public static void processInEvents() { }
    }

    public static class Dbg
    {
        public static void ERROR_MSG(string s) => UnityEngine.Debug.LogError(s);
        public static void DEBUG_MSG(string s) => UnityEngine.Debug.Log(s);
    }
}
