// Stand-in for the vocabulary web service of the program's maker, for tests and local runs.
// Usage: dotnet run --project stubs/VocabularyServices -- [--port N] [--data DIR]
using System;
using System.Threading;

namespace VocabularyServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string data = AppContext.BaseDirectory;

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("Usage: VocabularyServices [--port N] [--data DIR]");
                    return 2;
                }
            }

            using (var server = new VocabularyServer(data))
            {
                server.Start(port);
                Console.WriteLine("Vocabulary service stand-in on " + server.BaseAddress + " (data: " + server.DataFolder + ")");
                Console.WriteLine("Service locator: " + server.BaseAddress + VocabularyServer.LocatorPath + "; Ctrl+C to stop.");

                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.Wait();
            }

            return 0;
        }
    }
}
