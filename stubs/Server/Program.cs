// Stand-in for the backend server: starts the replacement on 127.0.0.1 until stopped (Ctrl+C).
using System;
using System.Threading;

namespace Server
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 8080;
            string dataFile = null, update = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--data") dataFile = args[i + 1];
                if (args[i] == "--update") update = args[i + 1];
            }
            using (var backend = new Backend(dataFile))
            {
                Console.WriteLine("listening on " + backend.Start(port));
                if (update != null) backend.Publish(System.IO.File.ReadAllBytes(update));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
