// Stand-in for the game's own server: console program. Usage:
//   GameServer [--address 127.0.0.1] [--stats-port 4567] [--viewer-port 50000] [--scores-port 55505] [--reset-hours 24]
// Listens on the loopback address only, keeps what it is sent in memory, runs until Enter or Ctrl+C.
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = "127.0.0.1";
            int stats = 4567, viewer = 50000, scores = 55505;
            double resetHours = 24;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--address": address = args[++i]; break;
                        case "--stats-port": stats = int.Parse(args[++i]); break;
                        case "--viewer-port": viewer = int.Parse(args[++i]); break;
                        case "--scores-port": scores = int.Parse(args[++i]); break;
                        case "--reset-hours": resetHours = double.Parse(args[++i], CultureInfo.InvariantCulture); break;
                        default: throw new ArgumentException(args[i]);
                    }
                }
            }
            catch (Exception)
            {
                Console.Error.WriteLine("usage: GameServer [--address 127.0.0.1] [--stats-port 4567] [--viewer-port 50000] [--scores-port 55505] [--reset-hours 24]");
                return 2;
            }
            var server = new ServiceServer(address, stats, viewer, scores);
            server.ScoreResetPeriod = TimeSpan.FromHours(resetHours);
            server.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + line);
            server.Start();
            Console.WriteLine("Game server on " + server.Address + ": statistics tcp " + server.StatsPort + ", recordings http " + server.ViewerPort
                + ", high scores http " + server.ScoresPort);
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
            if (!Console.IsInputRedirected)
                new Thread(() => { Console.ReadLine(); done.Set(); }) { IsBackground = true }.Start();
            done.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
