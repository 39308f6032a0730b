// The phone stand-in's start: the server stand-in (unless STOCK_INIT_URL names one), the device services and the
// project's App; then one command a line from standard input, the screen after each.
using System;
using Xamarin.Forms;
using StockServer;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        StockServerHost server;

        /// <summary>A phone running the project's App; the screen size is set first, as the platform does.</summary>
        public Phone() : this(() =>
        {
            Stock.App.ScreenWidth = Device.Info.ScaledScreenSize.Width;
            Stock.App.ScreenHeight = Device.Info.ScaledScreenSize.Height;
            return new Stock.App();
        }) { }

        partial void StartServices()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STOCK_INIT_URL")))
            {
                server = StockServerHost.Start();
                Environment.SetEnvironmentVariable("STOCK_INIT_URL", server.BaseUrl);
            }
            DependencyService.Register<Frame.IDevice, PhoneDevice>();
        }

        partial void StopServices()
        {
            if (server == null) return;
            server.Dispose();
            Environment.SetEnvironmentVariable("STOCK_INIT_URL", null);
        }
    }

    static class Program
    {
        static void Main()
        {
            var stdout = Console.Out;
            using var phone = new Phone();
            stdout.WriteLine(phone.Start());
            string line;
            while (!phone.HasQuit && (line = Console.ReadLine()) != null)
                stdout.WriteLine(phone.Do(line));
        }
    }
}
