using System;
using System.IO;
using PhoneHost;

namespace Stock.Tests
{
    /// <summary>A job run as a user runs it: a fresh server stand-in, a fresh data folder and the App on the phone stand-in.</summary>
    public abstract class PhoneJob : IDisposable
    {
        protected readonly Phone Phone;
        protected string Screen;
        readonly string dataDir = Path.Combine(Path.GetTempPath(), "stock-test-" + Guid.NewGuid().ToString("N"));

        protected PhoneJob(string initUrl = null)
        {
            Environment.SetEnvironmentVariable("STOCK_DATA_DIR", dataDir);
            Environment.SetEnvironmentVariable("STOCK_INIT_URL", initUrl);
            Phone = new Phone();
            Screen = Phone.Start();
        }

        /// <summary>Runs the commands in turn; returns (and keeps) the screen after the last one.</summary>
        protected string Do(params string[] commands)
        {
            foreach (var command in commands)
                Screen = Phone.Do(command);
            return Screen;
        }

        public void Dispose()
        {
            Phone.Dispose();
            Environment.SetEnvironmentVariable("STOCK_INIT_URL", null);
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
