// Stand-in for Unity's cloud matchmaker: console program. Usage: MatchMaker [port] (default 8090), listens on
// http://127.0.0.1:<port>/ until Enter is pressed or the process is stopped.
using System;
using System.Threading;

namespace MatchMaker
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8090;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: MatchMaker [port]");
                return 2;
            }
            var server = new MatchMakerServer(port);
            server.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + line);
            server.Start();
            Console.WriteLine("Matchmaker listening on " + server.BaseUri);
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
