// Stand-in for Unity's cloud matchmaker service (what UnityEngine.Networking.Match.NetworkMatch talks to).
// Plain .NET code: an in-memory match table behind a small HTTP server on 127.0.0.1 only.
// Requests (GET, query parameters, JSON answers, every answer has "success" and "extendedInfo"):
//   /list?page&size&name&private&elo&domain      -> "matches": [{networkId, hostNodeId, name, maxSize, currentSize, isPrivate, address, elo}]
//   /create?name&size&advertise&password&address&elo&domain -> {networkId, nodeId, address, port, domain}
//   /join?id&password&domain                     -> {networkId, nodeId, address, port, domain} (the host's address and port)
//   /drop?id&node&domain                         -> the host's node ends the match, another node leaves it
//   /destroy?id&domain                           -> ends the match
//   /attributes?id&advertise&domain              -> lists or unlists the match
//   /alive?id                                    -> the host's program is still there (its NetworkMatch says so every
//                                                   second); a match whose host has been quiet for HostTimeout (quit or
//                                                   killed) is dropped, as Unity's drops it when the host's connection ends
// "address" given to create is the host's "ip:port" where its game server listens.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace MatchMaker
{
    public class MatchMakerServer : IDisposable
    {
        class Match
        {
            public ulong id;
            public string name;
            public int size;
            public int current;
            public string password;
            public bool advertise;
            public string address;
            public int domain;
            public int elo;
            public ushort hostNode;
            public ushort nextNode;
            public DateTime seen = DateTime.UtcNow;
            public readonly HashSet<ushort> clients = new HashSet<ushort>();
        }

        readonly object m_Lock = new object();
        readonly Dictionary<ulong, Match> m_Matches = new Dictionary<ulong, Match>();
        ulong m_NextId = 1;
        HttpListener m_Listener;
        Thread m_Thread;

        public int Port { get; private set; }
        public Uri BaseUri { get { return new Uri("http://127.0.0.1:" + Port); } }
        public Action<string> Log;
        public TimeSpan HostTimeout = TimeSpan.FromSeconds(3);

        // port 0: a free loopback port is chosen.
        public MatchMakerServer(int port)
        {
            Port = port == 0 ? FreePort() : port;
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start()
        {
            m_Listener = new HttpListener();
            // Plain HTTP on the loopback address, so only programs on this machine can reach it,
            // whereas Unity's matchmaker is a hosted internet service that players reach over the
            // network.
            m_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "MatchMaker" };
            m_Thread.Start();
        }

        public void Stop()
        {
            if (m_Listener == null)
                return;
            try { m_Listener.Stop(); m_Listener.Close(); } catch (Exception) { }
            m_Listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        void Serve()
        {
            var listener = m_Listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            try
            {
                string op = ctx.Request.Url.AbsolutePath.Trim('/');
                string body = Handle(op, ctx.Request.QueryString);
                if (Log != null && op != "alive")
                    Log(op + ctx.Request.Url.Query + " -> " + body);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception e)
            {
                if (Log != null)
                    Log("request failed: " + e.Message);
                try { ctx.Response.Abort(); } catch (Exception) { }
            }
        }

        static string Get(NameValueCollection q, string key, string fallback = "")
        {
            return q[key] ?? fallback;
        }

        static int GetInt(NameValueCollection q, string key, int fallback = 0)
        {
            int v;
            return int.TryParse(q[key], out v) ? v : fallback;
        }

        static ulong GetULong(NameValueCollection q, string key)
        {
            ulong v;
            return ulong.TryParse(q[key], out v) ? v : ulong.MaxValue;
        }

        static string Fail(string why)
        {
            return JsonSerializer.Serialize(new { success = false, extendedInfo = why });
        }

        static string Ok()
        {
            return JsonSerializer.Serialize(new { success = true, extendedInfo = "" });
        }

        static string MatchAnswer(Match m, ushort nodeId)
        {
            int i = m.address.LastIndexOf(':');
            string host = i < 0 ? m.address : m.address.Substring(0, i);
            int port = 0;
            if (i >= 0)
                int.TryParse(m.address.Substring(i + 1), out port);
            // The host's own "ip:port" from create is split here and handed to joining clients,
            // who then connect straight to the host's game server, whereas Unity's matchmaker
            // answers with the address of its relay server, and the game traffic passes through
            // that relay.
            return JsonSerializer.Serialize(new { success = true, extendedInfo = "", networkId = m.id, nodeId = nodeId, address = host, port = port, domain = m.domain });
        }

        // The request handling itself (also callable without HTTP).
        public string Handle(string op, NameValueCollection q)
        {
            lock (m_Lock)
            {
                DropQuietHosts();
                switch (op)
                {
                    case "list": return List(q);
                    case "create": return Create(q);
                    case "join": return Join(q);
                    case "drop": return Drop(q);
                    case "destroy": return Destroy(q);
                    case "attributes": return Attributes(q);
                    case "alive": return Alive(q);
                    default: return Fail("Unknown request '" + op + "'");
                }
            }
        }

        void DropQuietHosts()
        {
            foreach (Match m in m_Matches.Values.Where(m => DateTime.UtcNow - m.seen > HostTimeout).ToList())
            {
                m_Matches.Remove(m.id);
                if (Log != null)
                    Log("match " + m.id + " dropped: its host is gone");
            }
        }

        string Alive(NameValueCollection q)
        {
            Match m;
            // Unity's matchmaker has no such request and notices a departed host through its own
            // connection to it; here a match stays listed only while its host keeps sending this.
            if (!m_Matches.TryGetValue(GetULong(q, "id"), out m))
                return Fail("Match not found");
            m.seen = DateTime.UtcNow;
            return Ok();
        }

        string List(NameValueCollection q)
        {
            int page = Math.Max(0, GetInt(q, "page"));
            int size = Math.Max(1, GetInt(q, "size", 10));
            string filter = Get(q, "name");
            bool includePrivate = Get(q, "private", "1") != "0";
            int domain = GetInt(q, "domain");
            var found = m_Matches.Values
                .Where(m => m.domain == domain && m.advertise && m.current < m.size)
                .Where(m => includePrivate || string.IsNullOrEmpty(m.password))
                .Where(m => filter.Length == 0 || m.name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(m => m.id)
                .Skip(page * size).Take(size)
                .Select(m => new { networkId = m.id, hostNodeId = m.hostNode, name = m.name, maxSize = m.size, currentSize = m.current, isPrivate = !string.IsNullOrEmpty(m.password), address = m.address, elo = m.elo })
                .ToList();
            return JsonSerializer.Serialize(new { success = true, extendedInfo = "", matches = found });
        }

        string Create(NameValueCollection q)
        {
            string name = Get(q, "name");
            int size = GetInt(q, "size");
            string address = Get(q, "address");
            if (name.Length == 0)
                return Fail("Match name is empty");
            if (size < 2)
                return Fail("Match size must be at least 2");
            if (address.Length == 0 || address.LastIndexOf(':') < 0)
                return Fail("Host address must be ip:port");
            var m = new Match
            {
                id = m_NextId++,
                name = name,
                size = size,
                current = 1,
                password = Get(q, "password"),
                advertise = Get(q, "advertise", "1") != "0",
                address = address,
                domain = GetInt(q, "domain"),
                elo = GetInt(q, "elo"),
                hostNode = 1,
                nextNode = 1
            };
            m_Matches[m.id] = m;
            return MatchAnswer(m, m.hostNode);
        }

        string Join(NameValueCollection q)
        {
            Match m;
            if (!m_Matches.TryGetValue(GetULong(q, "id"), out m) || m.domain != GetInt(q, "domain"))
                return Fail("Match not found");
            if ((m.password ?? "") != Get(q, "password"))
                return Fail("Wrong password");
            if (m.current >= m.size)
                return Fail("Match is full");
            m.current++;
            ushort node = ++m.nextNode;
            m.clients.Add(node);
            return MatchAnswer(m, node);
        }

        string Drop(NameValueCollection q)
        {
            Match m;
            if (!m_Matches.TryGetValue(GetULong(q, "id"), out m))
                return Fail("Match not found");
            ushort node = (ushort)GetInt(q, "node");
            if (node == m.hostNode)
            {
                m_Matches.Remove(m.id);
                return Ok();
            }
            if (!m.clients.Remove(node))
                return Fail("Node not in match");
            m.current--;
            return Ok();
        }

        string Destroy(NameValueCollection q)
        {
            return m_Matches.Remove(GetULong(q, "id")) ? Ok() : Fail("Match not found");
        }

        string Attributes(NameValueCollection q)
        {
            Match m;
            if (!m_Matches.TryGetValue(GetULong(q, "id"), out m))
                return Fail("Match not found");
            m.advertise = Get(q, "advertise", "1") != "0";
            return Ok();
        }
    }
}
