// Stand-in for the Unity engine API: UNet matchmaking ids and results (UnityEngine.Networking.Match and
// UnityEngine.Networking.Types). Plain .NET code, not Unity.
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
    public enum SourceID : ulong { Invalid = ulong.MaxValue }
    public enum AppID : ulong { Invalid = ulong.MaxValue }
    public enum NodeID : ushort { Invalid = 0 }

    public class NetworkAccessToken
    {
        public NetworkAccessToken() { array = new byte[64]; }
        public NetworkAccessToken(byte[] array) { this.array = array; }
        public NetworkAccessToken(string strArray) { array = System.Convert.FromBase64String(strArray); }
        public byte[] array;
        public string GetByteString() { return System.Convert.ToBase64String(array); }
        public bool IsValid() { return array != null && array.Length == 64; }
    }
}

namespace UnityEngine.Networking.Match
{
    // What the matchmaker answers to create and join: where the host listens.
    public class MatchInfo
    {
        public string address { get; private set; }
        public int port { get; private set; }
        public int domain { get; private set; }
        public NetworkID networkId { get; private set; }
        public NetworkAccessToken accessToken { get; private set; }
        public NodeID nodeId { get; private set; }
        public bool usingRelay { get; private set; }

        public MatchInfo() { }

        public MatchInfo(MatchInfoSnapshot matchInfoSnapshot)
        {
            if (matchInfoSnapshot != null)
            {
                networkId = matchInfoSnapshot.networkId;
                nodeId = matchInfoSnapshot.hostNodeId;
                usingRelay = false;
                domain = 0;
                accessToken = new NetworkAccessToken();
                if (matchInfoSnapshot.directConnectInfos != null && matchInfoSnapshot.directConnectInfos.Count > 0)
                {
                    string[] parts = MatchInfoSnapshot.SplitAddress(matchInfoSnapshot.directConnectInfos[0].publicAddress);
                    address = parts[0];
                    int p;
                    if (int.TryParse(parts[1], out p))
                        port = p;
                }
            }
        }

        /// <summary>
        /// In this stub the access token is always a fresh 64-byte token and usingRelay is always
        /// false. In Unity, both come from the matchmaker's create or join answer.
        /// </summary>
        internal MatchInfo(string address, int port, int domain, NetworkID networkId, NodeID nodeId)
        {
            this.address = address;
            this.port = port;
            this.domain = domain;
            this.networkId = networkId;
            this.nodeId = nodeId;
            accessToken = new NetworkAccessToken();
            usingRelay = false;
        }

        public override string ToString()
        {
            return string.Format("{0} @ {1}:{2} [{3},{4}]", networkId, address, port, nodeId, usingRelay);
        }
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId { get; private set; }
        public NodeID hostNodeId { get; private set; }
        public string name { get; private set; }
        public int averageEloScore { get; private set; }
        public int maxSize { get; private set; }
        public int currentSize { get; private set; }
        public bool isPrivate { get; private set; }
        public Dictionary<string, long> matchAttributes { get; private set; }
        public List<MatchInfoDirectConnectSnapshot> directConnectInfos { get; private set; }

        public MatchInfoSnapshot() { }

        internal MatchInfoSnapshot(NetworkID networkId, NodeID hostNodeId, string name, int maxSize, int currentSize, bool isPrivate, string hostAddress, int averageEloScore)
        {
            this.networkId = networkId;
            this.hostNodeId = hostNodeId;
            this.name = name;
            this.maxSize = maxSize;
            this.currentSize = currentSize;
            this.isPrivate = isPrivate;
            this.averageEloScore = averageEloScore;
            matchAttributes = new Dictionary<string, long>();
            directConnectInfos = new List<MatchInfoDirectConnectSnapshot>
            {
                new MatchInfoDirectConnectSnapshot(hostNodeId, hostAddress, hostAddress, 0)
            };
        }

        internal static string[] SplitAddress(string hostAndPort)
        {
            if (hostAndPort == null)
                return new[] { "", "" };
            int i = hostAndPort.LastIndexOf(':');
            if (i < 0)
                return new[] { hostAndPort, "" };
            return new[] { hostAndPort.Substring(0, i), hostAndPort.Substring(i + 1) };
        }

        public class MatchInfoDirectConnectSnapshot
        {
            public NodeID nodeId { get; private set; }
            public string publicAddress { get; private set; }
            public string privateAddress { get; private set; }
            public HostPriority hostPriority { get; private set; }

            public MatchInfoDirectConnectSnapshot() { }

            internal MatchInfoDirectConnectSnapshot(NodeID nodeId, string publicAddress, string privateAddress, HostPriority hostPriority)
            {
                this.nodeId = nodeId;
                this.publicAddress = publicAddress;
                this.privateAddress = privateAddress;
                this.hostPriority = hostPriority;
            }
        }
    }

    public enum HostPriority
    {
        Invalid = int.MaxValue
    }
}
