// Stand-in for the game's own server: the statistics server StatisticsManager talks to over TCP, the recordings
// viewer's HTTP service (port 50000) and the online high-score HTTP service (port 55505). Plain .NET code; it listens
// on a loopback address only and keeps everything it is sent in memory. Tests start it in-process (port 0 = a free port).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class ServiceServer
    {
        // The statistics packet types, in the order of StatisticsManager.process_type (the byte value is the position).
        public enum ProcessType : byte { NewPersonRequest, PersonInfo, EndGameStats, RestartGameStats, GameRecording, PersonExists }

        public const int PlayerNameLength = 32, LevelNameLength = 15, NameMaxLength = 12;
        const int RecordingHeaderLength = 64;
        const int MaxPacket = 16 * 1024 * 1024;

        public class Person
        {
            public uint id;
            public string name = string.Empty, age = string.Empty, sex = string.Empty;
        }

        public class LevelStat
        {
            public uint playerId;
            public bool restart;
            public string levelName;
            public byte[] counts;       // the four count bytes as sent
            public ushort time;
            public byte stars;
            public bool won;
        }

        public class Recording
        {
            public uint playerId;
            public string levelName;
            public byte[] data;         // the recording as the game wrote it, after the type byte and the id
        }

        public class Score
        {
            public string name;
            public float time;
        }

        readonly object gate = new object();
        readonly Dictionary<uint, Person> people = new Dictionary<uint, Person>();
        readonly List<LevelStat> levelStats = new List<LevelStat>();
        readonly List<Recording> recordings = new List<Recording>();
        readonly Dictionary<int, List<Score>> scores = new Dictionary<int, List<Score>>();
        uint nextId = 1000;             // the game takes replies of two characters or fewer as failures
        DateTime periodStart = DateTime.UtcNow;

        readonly IPAddress address;
        TcpListener statsListener, viewerListener, scoresListener;
        CancellationTokenSource stop;

        public int StatsPort { get; private set; }
        public int ViewerPort { get; private set; }
        public int ScoresPort { get; private set; }
        public string Address { get { return address.ToString(); } }
        public TimeSpan ScoreResetPeriod = TimeSpan.FromDays(1);
        public Action<string> Log = line => { };

        public ServiceServer(string address = "127.0.0.1", int statsPort = 4567, int viewerPort = 50000, int scoresPort = 55505)
        {
            this.address = IPAddress.Parse(address);
            if (!IPAddress.IsLoopback(this.address))
                throw new ArgumentException("the stand-in server listens on a loopback address only: " + address);
            StatsPort = statsPort; ViewerPort = viewerPort; ScoresPort = scoresPort;
        }

        public void Start()
        {
            stop = new CancellationTokenSource();
            statsListener = Listen(StatsPort); StatsPort = ((IPEndPoint)statsListener.LocalEndpoint).Port;
            viewerListener = Listen(ViewerPort); ViewerPort = ((IPEndPoint)viewerListener.LocalEndpoint).Port;
            scoresListener = Listen(ScoresPort); ScoresPort = ((IPEndPoint)scoresListener.LocalEndpoint).Port;
            AcceptLoop(statsListener, ServeStats);
            AcceptLoop(viewerListener, client => ServeHttp(client, Viewer));
            AcceptLoop(scoresListener, client => ServeHttp(client, Scores));
        }

        public void Stop()
        {
            stop?.Cancel();
            statsListener?.Stop(); viewerListener?.Stop(); scoresListener?.Stop();
        }

        TcpListener Listen(int port)
        {
            TcpListener listener = new TcpListener(address, port);
            listener.Start();
            return listener;
        }

        void AcceptLoop(TcpListener listener, Func<TcpClient, Task> serve)
        {
            Task.Run(async () => {
                while (!stop.IsCancellationRequested)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(stop.Token); }
                    catch (Exception) { return; }
                    _ = Task.Run(async () => {
                        using (client)
                        {
                            try { await serve(client); }
                            catch (Exception e) { Log("connection dropped: " + e.Message); }
                        }
                    });
                }
            });
        }

        // ---- what tests and the log can look at ----
        public Person[] People { get { lock (gate) return people.Values.ToArray(); } }
        public LevelStat[] LevelStats { get { lock (gate) return levelStats.ToArray(); } }
        public Recording[] Recordings { get { lock (gate) return recordings.ToArray(); } }
        public Score[] ScoresOf(int difficulty) { lock (gate) return SortedScores(difficulty).ToArray(); }

        // ---- statistics (TCP): one packet per connection, the client closes its sending side, one text reply ----
        async Task ServeStats(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            MemoryStream packet = new MemoryStream();
            byte[] buffer = new byte[8192];
            using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(stop.Token))
            {
                timeout.CancelAfter(TimeSpan.FromSeconds(30));
                int read;
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, timeout.Token)) > 0)
                {
                    packet.Write(buffer, 0, read);
                    if (packet.Length > MaxPacket)
                        break;
                }
            }
            string reply = HandlePacket(packet.ToArray());
            byte[] replyBytes = Encoding.ASCII.GetBytes(reply);
            await stream.WriteAsync(replyBytes, 0, replyBytes.Length);
            client.Client.Shutdown(SocketShutdown.Send);
        }

        public string HandlePacket(byte[] p)
        {
            if (p.Length == 0)
                return "n empty request";
            ProcessType type = (ProcessType)p[0];
            if (type == ProcessType.NewPersonRequest)
            {
                if (p.Length != 1)
                    return "n bad length";
                lock (gate)
                {
                    Person person = new Person { id = nextId++ };
                    people[person.id] = person;
                    Log("stats: new person, id " + person.id);
                    return person.id.ToString(CultureInfo.InvariantCulture);
                }
            }
            if (p[0] > (byte)ProcessType.PersonExists)
                return "n unknown request type " + p[0];
            if (p.Length < 5)
                return "n no player id";
            uint id = BitConverter.ToUInt32(new[] { p[1], p[2], p[3], p[4] }, 0);   // low byte first, as the game writes it
            lock (gate)
            {
                bool known = people.ContainsKey(id);
                switch (type)
                {
                    case ProcessType.PersonExists:
                        if (p.Length != 5)
                            return "n bad length";
                        Log("stats: person " + id + (known ? " exists" : " unknown"));
                        return known ? "yes" : "no";
                    case ProcessType.PersonInfo:
                        if (p.Length != 5 + PlayerNameLength + 2)
                            return "n bad length";
                        if (!known)
                            return "n unknown player id";
                        Person person = people[id];
                        person.name = Clean(Text(p, 5, PlayerNameLength).TrimEnd('_'));
                        person.age = p[5 + PlayerNameLength].ToString(CultureInfo.InvariantCulture);
                        byte sex = p[5 + PlayerNameLength + 1];
                        person.sex = sex == 0 ? "male" : sex == 1 ? "female" : "other";
                        Log("stats: person " + id + " is " + person.name + ", " + person.age + ", " + person.sex);
                        return "k";
                    case ProcessType.EndGameStats:
                    case ProcessType.RestartGameStats:
                        bool restart = type == ProcessType.RestartGameStats;
                        if (p.Length != 5 + LevelNameLength + 4 + 2 + (restart ? 0 : 2))
                            return "n bad length";
                        if (!known)
                            return "n unknown player id";
                        LevelStat stat = new LevelStat {
                            playerId = id, restart = restart,
                            levelName = Text(p, 5, LevelNameLength).TrimEnd('_'),
                            counts = p.Skip(5 + LevelNameLength).Take(4).ToArray(),
                            time = BitConverter.ToUInt16(p, 5 + LevelNameLength + 4),
                        };
                        if (!restart)
                        {
                            stat.stars = p[5 + LevelNameLength + 6];
                            stat.won = p[5 + LevelNameLength + 7] != 0;
                        }
                        levelStats.Add(stat);
                        Log("stats: " + (restart ? "restart" : "end of game") + " of " + stat.levelName + " by " + id + ", time " + stat.time
                            + (restart ? "" : ", stars " + stat.stars + ", won " + stat.won));
                        return "k";
                    case ProcessType.GameRecording:
                        if (p.Length < 5 + RecordingHeaderLength)
                            return "n bad length";
                        if (!known)
                            return "n unknown player id";
                        Recording rec = new Recording {
                            playerId = id,
                            levelName = Text(p, 5, LevelNameLength).Replace('_', ' ').Trim(),
                            data = p.Skip(5).ToArray(),
                        };
                        recordings.Add(rec);
                        Log("stats: recording of " + rec.levelName + " by " + id + ", " + rec.data.Length + " bytes");
                        return "k";
                }
            }
            return "n unknown request type";
        }

        static string Text(byte[] p, int start, int length)
        {
            StringBuilder s = new StringBuilder();
            for (int i = start; i < start + length; i++)
                s.Append((char)p[i]);
            return s.ToString();
        }

        // Commas and line breaks would split the viewer's lines.
        static string Clean(string s) { return s.Replace(',', ' ').Replace('\n', ' ').Replace('\r', ' '); }

        // ---- recordings viewer (HTTP) ----
        // /list/people                            -> "name,age,sex,id" lines, each ending with a newline
        // /list/people/<id>/rec                   -> "levelName,timesPlayed" lines joined by newlines
        // /list/people/<id>/rec/<level>/<index>   -> that recording, base64url without padding
        (int, string) Viewer(string method, string path, Dictionary<string, string> form)
        {
            string[] parts = path.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (method != "GET" || parts.Length < 2 || parts[0] != "list" || parts[1] != "people")
                return (404, "n not found");
            lock (gate)
            {
                if (parts.Length == 2)
                    return (200, string.Concat(people.Values.Select(x => x.name + "," + x.age + "," + x.sex + "," + x.id + "\n")));
                uint id;
                if (parts.Length < 4 || parts[3] != "rec" || !uint.TryParse(parts[2], out id))
                    return (404, "n not found");
                List<Recording> mine = recordings.Where(r => r.playerId == id).ToList();
                if (parts.Length == 4)
                    return (200, string.Join("\n", mine.Select(r => r.levelName).Distinct()
                        .Select(level => level + "," + mine.Count(r => r.levelName == level))));
                int index;
                if (parts.Length != 6 || !int.TryParse(parts[5], out index))
                    return (404, "n not found");
                List<Recording> ofLevel = mine.Where(r => r.levelName == parts[4].Trim()).ToList();
                if (index < 0 || index >= ofLevel.Count)
                    return (404, "n no such recording");
                Log("viewer: recording " + index + " of " + parts[4] + " by " + id);
                return (200, Base64Url(ofLevel[index].data));
            }
        }

        static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        // ---- high scores (HTTP) ----
        // GET /TIME          -> seconds until the lists are cleared
        // GET /LIST<d>       -> "name,time" lines of difficulty d, best (lowest) time first
        // POST /  Name, Time, Difficulty (form) -> "k"
        (int, string) Scores(string method, string path, Dictionary<string, string> form)
        {
            lock (gate)
            {
                ResetIfDue();
                if (method == "GET" && path == "/TIME")
                {
                    double left = (periodStart + ScoreResetPeriod - DateTime.UtcNow).TotalSeconds;
                    return (200, ((int)Math.Ceiling(left)).ToString(CultureInfo.InvariantCulture));
                }
                int difficulty;
                if (method == "GET" && path.StartsWith("/LIST") && int.TryParse(path.Substring(5), out difficulty))
                    return (200, string.Concat(SortedScores(difficulty).Select(s => s.name + "," + s.time.ToString(CultureInfo.InvariantCulture) + "\n")));
                if (method == "POST" && path == "/")
                {
                    string name, timeText, difficultyText;
                    float time;
                    if (!form.TryGetValue("Name", out name) || !form.TryGetValue("Time", out timeText) || !form.TryGetValue("Difficulty", out difficultyText)
                        || !float.TryParse(timeText, NumberStyles.Float, CultureInfo.InvariantCulture, out time) || !int.TryParse(difficultyText, out difficulty))
                        return (400, "n bad score");
                    name = Clean(name.Trim());
                    if (name.Length > NameMaxLength)
                        name = name.Substring(0, NameMaxLength);
                    if (!scores.ContainsKey(difficulty))
                        scores[difficulty] = new List<Score>();
                    scores[difficulty].Add(new Score { name = name, time = time });
                    Log("scores: " + name + " " + time.ToString(CultureInfo.InvariantCulture) + " on difficulty " + difficulty);
                    return (200, "k");
                }
                return (404, "n not found");
            }
        }

        IEnumerable<Score> SortedScores(int difficulty)
        {
            List<Score> list;
            return scores.TryGetValue(difficulty, out list) ? list.OrderBy(s => s.time).ToList() : new List<Score>();
        }

        void ResetIfDue()
        {
            while (DateTime.UtcNow >= periodStart + ScoreResetPeriod)
            {
                periodStart += ScoreResetPeriod;
                scores.Clear();
            }
        }

        // ---- a small HTTP/1.1 server: one request per connection ----
        async Task ServeHttp(TcpClient client, Func<string, string, Dictionary<string, string>, (int, string)> handle)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = await reader.ReadLineAsync();
            if (string.IsNullOrEmpty(requestLine))
                return;
            string[] request = requestLine.Split(' ');
            int length = 0;
            string header, contentType = "";
            while (!string.IsNullOrEmpty(header = await reader.ReadLineAsync()))
            {
                int colon = header.IndexOf(':');
                if (colon < 0) continue;
                string key = header.Substring(0, colon).Trim().ToLowerInvariant(), value = header.Substring(colon + 1).Trim();
                if (key == "content-length") int.TryParse(value, out length);
                if (key == "content-type") contentType = value;
            }
            char[] body = new char[length];
            int got = 0;
            while (got < length)
            {
                int n = await reader.ReadAsync(body, got, length - got);
                if (n == 0) break;
                got += n;
            }
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (contentType.StartsWith("application/x-www-form-urlencoded"))
                foreach (string pair in new string(body, 0, got).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split('=', 2);
                    form[Unescape(kv[0])] = kv.Length > 1 ? Unescape(kv[1]) : "";
                }
            string path = request.Length > 1 ? request[1] : "/";
            (int status, string text) = handle(request[0], path, form);
            byte[] content = Encoding.UTF8.GetBytes(text);
            string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 400 ? "Bad Request" : "Not Found") + "\r\n"
                + "Content-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            await stream.WriteAsync(headBytes, 0, headBytes.Length);
            await stream.WriteAsync(content, 0, content.Length);
            if (status != 200)
                Log("http " + request[0] + " " + path + " -> " + status);
        }

        static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
    }
}
