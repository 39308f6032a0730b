// Runs the stand-in for the product's server on its own: dotnet run --project stubs/Server -- --port N
using System;
using System.Threading;

namespace StockServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            using (var host = StockServerHost.Start(i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 0))
            {
                Console.WriteLine("StockServer " + host.BaseUrl);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
        }
    }
}
