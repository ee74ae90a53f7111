// Stand-in for the Unity engine API: the transport layer under the UNet HLAPI (what NetworkTransport does in
// Unity). Plain .NET code, not Unity: reliable TCP on the loopback interface. Each message travels as a frame
// [int32 length][UNet message bytes: ushort size, short msgType, payload]. Sockets are read and written on
// background threads; what arrives is queued and handled on the main thread by Poll(), which runs once per frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Per-connection background threads read length-prefixed frames and stamp each event with the
    /// current generation before it goes into one shared queue. Poll, run on the main thread,
    /// handles only as many events as were queued when it began. It drops events from an older
    /// generation or for a disposed connection, dispatches the rest to the connection's callbacks,
    /// and then calls NetworkServer.Update. Reset raises the generation and empties the queue. The
    /// listener hands accepted sockets to a callback, and each link writes outgoing frames from its
    /// own queue.
    /// </summary>
    internal enum NetEventType { Connect, Data, Disconnect }

    internal static class NetworkTransportLoop
    {
        struct NetEvent
        {
            public NetworkConnection conn;
            public NetEventType type;
            public byte[] data;
            public int generation;
        }

        static readonly ConcurrentQueue<NetEvent> s_Queue = new ConcurrentQueue<NetEvent>();
        static readonly List<Action> s_Updaters = new List<Action>();
        // Raised by Reset so that events of a previous session still in the queue are dropped.
        static int s_Generation;
        static bool s_Polling;

        internal static void Post(NetworkConnection conn, NetEventType type, byte[] data)
        {
            s_Queue.Enqueue(new NetEvent { conn = conn, type = type, data = data, generation = Volatile.Read(ref s_Generation) });
        }

        // Called every frame (Engine hook and NetworkManager's per-frame work); safe to call more than once.
        public static void Poll()
        {
            if (s_Polling)
                return;
            s_Polling = true;
            try
            {
                int count = s_Queue.Count;
                NetEvent ev;
                while (count-- > 0 && s_Queue.TryDequeue(out ev))
                {
                    if (ev.generation != s_Generation || ev.conn.m_Disposed)
                        continue;
                    try
                    {
                        switch (ev.type)
                        {
                            case NetEventType.Connect:
                                if (ev.conn.m_OnConnect != null) ev.conn.m_OnConnect(ev.conn);
                                break;
                            case NetEventType.Data:
                                // Every message is passed on as if it arrived on
                                // Channels.DefaultReliable, whatever channel it was sent on,
                                // whereas Unity's transport reports the channel each message came
                                // in on.
                                ev.conn.TransportReceive(ev.data, ev.data.Length, Channels.DefaultReliable);
                                break;
                            case NetEventType.Disconnect:
                                if (ev.conn.m_OnDisconnect != null) ev.conn.m_OnDisconnect(ev.conn);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                NetworkServer.Update();
            }
            finally
            {
                s_Polling = false;
            }
        }

        internal static void Reset()
        {
            Interlocked.Increment(ref s_Generation);
            NetEvent ev;
            while (s_Queue.TryDequeue(out ev)) { }
        }
    }

    // One TCP socket with a reader thread and a writer thread.
    internal class TcpLink
    {
        readonly Socket m_Socket;
        readonly NetworkConnection m_Conn;
        readonly BlockingCollection<byte[]> m_SendQueue = new BlockingCollection<byte[]>();
        volatile bool m_ClosedLocally;

        internal TcpLink(Socket socket, NetworkConnection conn)
        {
            m_Socket = socket;
            m_Socket.NoDelay = true;
            m_Conn = conn;
        }

        internal void Start()
        {
            var reader = new Thread(ReceiveLoop) { IsBackground = true, Name = "UNet receive " + m_Conn.connectionId };
            var writer = new Thread(SendLoop) { IsBackground = true, Name = "UNet send " + m_Conn.connectionId };
            reader.Start();
            writer.Start();
        }

        internal void Send(byte[] bytes, int count)
        {
            var frame = new byte[count + 4];
            frame[0] = (byte)count;
            frame[1] = (byte)(count >> 8);
            frame[2] = (byte)(count >> 16);
            frame[3] = (byte)(count >> 24);
            Array.Copy(bytes, 0, frame, 4, count);
            try
            {
                m_SendQueue.Add(frame);
            }
            catch (InvalidOperationException)
            {
                // closed
            }
        }

        // Closes on purpose: no Disconnect event is posted for it. Queued messages are still written first.
        internal void Close()
        {
            m_ClosedLocally = true;
            m_SendQueue.CompleteAdding();
        }

        void SendLoop()
        {
            try
            {
                foreach (var frame in m_SendQueue.GetConsumingEnumerable())
                {
                    int sent = 0;
                    while (sent < frame.Length)
                        sent += m_Socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                }
            }
            catch (Exception)
            {
                // the reader notices the broken socket
            }
            if (m_ClosedLocally)
            {
                try { m_Socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
                try { m_Socket.Close(); } catch (Exception) { }
            }
            else
            {
                try { m_Socket.Close(); } catch (Exception) { }
            }
        }

        bool ReadFully(byte[] buffer, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = m_Socket.Receive(buffer, got, count - got, SocketFlags.None);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }

        void ReceiveLoop()
        {
            var header = new byte[4];
            try
            {
                while (true)
                {
                    if (!ReadFully(header, 4))
                        break;
                    int len = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
                    if (len < 4 || len > 16 * 1024 * 1024)
                        break;
                    var data = new byte[len];
                    if (!ReadFully(data, len))
                        break;
                    if (m_ClosedLocally)
                        return;
                    NetworkTransportLoop.Post(m_Conn, NetEventType.Data, data);
                }
            }
            catch (Exception)
            {
                // connection lost
            }
            if (!m_ClosedLocally)
            {
                m_SendQueue.CompleteAdding();
                NetworkTransportLoop.Post(m_Conn, NetEventType.Disconnect, null);
            }
        }
    }

    // Server side: accepts connections on a loopback port.
    internal class TcpListenerHost
    {
        readonly Socket m_Listener;
        readonly Func<Socket, NetworkConnection> m_OnAccept;
        volatile bool m_Stopped;

        internal int port { get { return ((IPEndPoint)m_Listener.LocalEndPoint).Port; } }

        internal TcpListenerHost(IPAddress address, int port, Func<Socket, NetworkConnection> onAccept)
        {
            m_OnAccept = onAccept;
            m_Listener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            m_Listener.Bind(new IPEndPoint(address, port));
            m_Listener.Listen(16);
            new Thread(AcceptLoop) { IsBackground = true, Name = "UNet accept " + this.port }.Start();
        }

        void AcceptLoop()
        {
            while (!m_Stopped)
            {
                Socket s;
                try
                {
                    s = m_Listener.Accept();
                }
                catch (Exception)
                {
                    return;
                }
                if (m_Stopped)
                {
                    s.Close();
                    return;
                }
                m_OnAccept(s);
            }
        }

        internal void Stop()
        {
            m_Stopped = true;
            try { m_Listener.Close(); } catch (Exception) { }
        }
    }
}
