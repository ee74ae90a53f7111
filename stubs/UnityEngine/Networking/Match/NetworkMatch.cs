// Stand-in for the Unity engine API: UNet NetworkMatch (client of the matchmaker service). Plain .NET code, not
// Unity: it talks plain HTTP to the stand-in matchmaker (stubs/MatchMaker, default http://127.0.0.1:8090):
// GET /list, /create, /join, /drop, /destroy with query parameters, JSON answers. The request is sent at once on a
// background task; the returned coroutine waits for the answer and calls the callback on the main thread. A created
// match is kept alive (GET /alive every second, on a timer) while this program runs, as Unity's host keeps its
// connection to the matchmaker; the matchmaker drops it once that stops.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Match
{
    public class NetworkMatch : MonoBehaviour
    {
        public delegate void BasicResponseDelegate(bool success, string extendedInfo);
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        [NonSerialized] Uri m_BaseUri = new Uri("http://127.0.0.1:8090");
        [NonSerialized] AppID m_ProgramAppID = AppID.Invalid;

        public Uri baseUri { get { return m_BaseUri; } set { m_BaseUri = value; } }

        /// <summary>
        /// The id is stored, but no request here ever sends it. Unity sends the program's app id
        /// with every matchmaker request.
        /// </summary>
        public void SetProgramAppID(AppID programAppID)
        {
            m_ProgramAppID = programAppID;
        }

        // "host:port" of this program's server; the port comes from the running server or the NetworkManager.
        static string WithPort(string address)
        {
            if (string.IsNullOrEmpty(address))
                address = "127.0.0.1";
            if (MatchInfoSnapshot.SplitAddress(address)[1].Length > 0)
                return address;
            int port = NetworkServer.active ? NetworkServer.listenPort : (NetworkManager.singleton != null ? NetworkManager.singleton.networkPort : 7777);
            return address + ":" + port;
        }

        /// <summary>
        /// This stub ignores privateClientAddress. Unity sends it to the matchmaker along with the
        /// public address.
        /// </summary>
        public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var q = new StringBuilder();
            Add(q, "name", matchName);
            Add(q, "size", matchSize.ToString());
            Add(q, "advertise", matchAdvertise ? "1" : "0");
            Add(q, "password", matchPassword ?? "");
            Add(q, "address", WithPort(publicClientAddress));
            Add(q, "elo", eloScoreForMatch.ToString());
            Add(q, "domain", requestDomain.ToString());
            var task = Request("create", q.ToString());
            return StartCoroutine(Wait(task, (ok, info, root) =>
            {
                if (ok)
                    KeepAlive(root.GetProperty("networkId").GetUInt64());
                callback?.Invoke(ok, info, ok ? ReadMatchInfo(root) : null);
            }));
        }

        static readonly List<Timer> s_KeepAlives = new List<Timer>();

        // Says the match alive every second until the matchmaker no longer has it (dropped, destroyed) or can't be reached.
        void KeepAlive(ulong networkId)
        {
            Uri uri = new Uri(m_BaseUri, "/alive?id=" + networkId);
            Timer timer = null;
            timer = new Timer(_ => s_Http.GetStringAsync(uri).ContinueWith(t =>
            {
                if (t.Status != TaskStatus.RanToCompletion || !JsonDocument.Parse(t.Result).RootElement.GetProperty("success").GetBoolean())
                    lock (s_KeepAlives) { s_KeepAlives.Remove(timer); timer.Dispose(); }
            }), null, 1000, 1000);
            lock (s_KeepAlives) s_KeepAlives.Add(timer);
        }

        // The program is gone (Engine.Reset): its matches are no longer kept alive, and no drop is sent, as at a kill.
        internal static void StopKeepAlives()
        {
            lock (s_KeepAlives)
            {
                foreach (Timer timer in s_KeepAlives)
                    timer.Dispose();
                s_KeepAlives.Clear();
            }
        }

        /// <summary>
        /// This stub ignores publicClientAddress, privateClientAddress and eloScoreForClient. Unity
        /// sends all three with the join request.
        /// </summary>
        public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var q = new StringBuilder();
            Add(q, "id", ((ulong)netId).ToString());
            Add(q, "password", matchPassword ?? "");
            Add(q, "domain", requestDomain.ToString());
            var task = Request("join", q.ToString());
            return StartCoroutine(Wait(task, (ok, info, root) => callback?.Invoke(ok, info, ok ? ReadMatchInfo(root) : null)));
        }

        public Coroutine DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
        {
            var q = new StringBuilder();
            Add(q, "id", ((ulong)netId).ToString());
            Add(q, "domain", requestDomain.ToString());
            var task = Request("destroy", q.ToString());
            return StartCoroutine(Wait(task, (ok, info, root) => callback?.Invoke(ok, info)));
        }

        public Coroutine DropConnection(NetworkID netId, NodeID dropNodeId, int requestDomain, BasicResponseDelegate callback)
        {
            var q = new StringBuilder();
            Add(q, "id", ((ulong)netId).ToString());
            Add(q, "node", ((ushort)dropNodeId).ToString());
            Add(q, "domain", requestDomain.ToString());
            var task = Request("drop", q.ToString());
            return StartCoroutine(Wait(task, (ok, info, root) => callback?.Invoke(ok, info)));
        }

        public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            var q = new StringBuilder();
            Add(q, "page", startPageNumber.ToString());
            Add(q, "size", resultPageSize.ToString());
            Add(q, "name", matchNameFilter ?? "");
            Add(q, "private", filterOutPrivateMatchesFromResults ? "0" : "1");
            Add(q, "elo", eloScoreTarget.ToString());
            Add(q, "domain", requestDomain.ToString());
            var task = Request("list", q.ToString());
            return StartCoroutine(Wait(task, (ok, info, root) => callback?.Invoke(ok, info, ok ? ReadMatchList(root) : new List<MatchInfoSnapshot>())));
        }

        public Coroutine SetMatchAttributes(NetworkID networkId, bool isListed, int requestDomain, BasicResponseDelegate callback)
        {
            var q = new StringBuilder();
            Add(q, "id", ((ulong)networkId).ToString());
            Add(q, "advertise", isListed ? "1" : "0");
            Add(q, "domain", requestDomain.ToString());
            var task = Request("attributes", q.ToString());
            return StartCoroutine(Wait(task, (ok, info, root) => callback?.Invoke(ok, info)));
        }

        static void Add(StringBuilder q, string key, string value)
        {
            q.Append(q.Length == 0 ? "?" : "&").Append(key).Append('=').Append(Uri.EscapeDataString(value));
        }

        Task<string> Request(string op, string query)
        {
            var uri = new Uri(m_BaseUri, "/" + op + query);
            return s_Http.GetStringAsync(uri);
        }

        delegate void Answer(bool success, string extendedInfo, JsonElement root);

        static IEnumerator Wait(Task<string> task, Answer answer)
        {
            while (!task.IsCompleted)
                yield return null;

            if (task.IsFaulted || task.IsCanceled)
            {
                var e = task.Exception == null ? null : task.Exception.GetBaseException();
                answer(false, "Matchmaker request failed: " + (e == null ? "timed out" : e.Message), default(JsonElement));
                yield break;
            }
            JsonElement root;
            try
            {
                root = JsonDocument.Parse(task.Result).RootElement;
            }
            catch (JsonException e)
            {
                answer(false, "Matchmaker answer unreadable: " + e.Message, default(JsonElement));
                yield break;
            }
            bool success = root.GetProperty("success").GetBoolean();
            string info = root.TryGetProperty("extendedInfo", out var ext) ? ext.GetString() : "";
            answer(success, info ?? "", root);
        }

        static MatchInfo ReadMatchInfo(JsonElement root)
        {
            return new MatchInfo(root.GetProperty("address").GetString(), root.GetProperty("port").GetInt32(),
                root.GetProperty("domain").GetInt32(), (NetworkID)root.GetProperty("networkId").GetUInt64(),
                (NodeID)root.GetProperty("nodeId").GetUInt16());
        }

        static List<MatchInfoSnapshot> ReadMatchList(JsonElement root)
        {
            var list = new List<MatchInfoSnapshot>();
            foreach (var m in root.GetProperty("matches").EnumerateArray())
            {
                list.Add(new MatchInfoSnapshot((NetworkID)m.GetProperty("networkId").GetUInt64(), (NodeID)m.GetProperty("hostNodeId").GetUInt16(),
                    m.GetProperty("name").GetString(), m.GetProperty("maxSize").GetInt32(), m.GetProperty("currentSize").GetInt32(),
                    m.GetProperty("isPrivate").GetBoolean(), m.GetProperty("address").GetString(), m.GetProperty("elo").GetInt32()));
            }
            return list;
        }
    }
}
