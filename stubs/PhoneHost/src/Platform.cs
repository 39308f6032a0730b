// Stands in for the Android platform of Xamarin.Forms: the main-thread loop, platform services, device info,
// system resources and the store of Application.Properties.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>The one UI thread: a queue the thread pumps, seen by the code as its SynchronizationContext.</summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        readonly Action<Exception> onError;
        volatile bool running;
        long executed;

        public MainLoop(Action<Exception> onError)
        {
            this.onError = onError;
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;
        public bool Busy => running || queue.Count > 0;
        public long Executed => Interlocked.Read(ref executed);

        public override SynchronizationContext CreateCopy() => this;
        public override void Post(SendOrPostCallback d, object state)
        {
            try { queue.Add((d, state)); }
            catch (InvalidOperationException) { }
        }
        public void Post(Action action) => Post(_ => action(), null);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!Invoke(() => d(state), Timeout.InfiniteTimeSpan)) throw new TimeoutException();
        }

        /// <summary>Runs the action on the main thread and waits for it; false when it did not end in time.</summary>
        public bool Invoke(Action action, TimeSpan timeout)
        {
            if (IsMainThread) { action(); return true; }
            var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            if (!done.Wait(timeout)) return false;
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return true;
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (d, state) in queue.GetConsumingEnumerable())
            {
                running = true;
                try { d(state); }
                catch (Exception e) { onError(e); }
                finally { running = false; Interlocked.Increment(ref executed); }
            }
        }

        public void Stop() => queue.CompleteAdding();
    }

    sealed class PlatformServices : IPlatformServices
    {
        readonly Phone phone;
        readonly ConcurrentDictionary<Timer, DateTime> timers = new ConcurrentDictionary<Timer, DateTime>();
        public PlatformServices(Phone phone) { this.phone = phone; }

        public bool IsInvokeRequired => !phone.Loop.IsMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is fixed at Light here, while the Android platform follows the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public PhoneTicker Ticker { get; private set; }

        /// <summary>True when a timer falls due within the given time.</summary>
        public bool TimerDueWithin(TimeSpan span) => timers.Values.Any(t => t - DateTime.UtcNow < span);

        public void BeginInvokeOnMainThread(Action action) => phone.Loop.Post(action);
        public Ticker CreateTicker() => Ticker = new PhoneTicker(phone.Loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Body: case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>A native view's size estimated from its text: 8 units a character, 20 a line.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // The Android platform measures the rendered native view; this stub measures nothing,
            // and any view other than a Label, Button or Entry counts as empty text and gets the
            // 40-unit minimum width.
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
            double width = Math.Min(Math.Max(text.Length * 8, 40), double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            return new SizeRequest(new Size(width, view is Label ? 20 : 40));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            => await new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Xamarin.Forms on Android hands out an isolated-storage file here; this stub throws on
        /// every call.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on this phone");

        public void OpenUriAction(Uri uri)
            => phone.Emit(uri.Scheme == "tel" ? "拨打电话 " + Uri.UnescapeDataString(uri.AbsoluteUri.Substring(4)) : "打开网址 " + uri);

        public void QuitApplication() => phone.Quit();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => phone.Loop.Post(() =>
            {
                if (callback()) { timers[timer] = DateTime.UtcNow + interval; timer.Change(interval, Timeout.InfiniteTimeSpan); }
                else { timers.TryRemove(timer, out DateTime _); timer.Dispose(); }
            }));
            timers[timer] = DateTime.UtcNow + interval;
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>Animation ticks, every 16 ms on the main loop while an animation runs.</summary>
    sealed class PhoneTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;
        public PhoneTicker(MainLoop loop) { this.loop = loop; }
        public bool Running => timer != null;
        protected override void EnableTimer() => timer = new Timer(_ => loop.Post(() => SendSignals(16)), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    sealed class PhoneDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed values, where Android reads them from the display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty, whereas the Android provider fills it with the Device.Styles entries.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties as JSON in the data folder; each value keeps its type name.</summary>
    sealed class PropertiesStore : IDeserializer
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new OwnMembersOnly() });
        static string FilePath => Path.Combine(Phone.DataDir, "properties.json");

        /// <summary>
        /// Xamarin.Forms on Android keeps these in isolated storage through DataContractSerializer;
        /// this stub uses a JSON file and drops entries whose value is null.
        /// </summary>
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                    properties[p.Name] = p.Value["v"].ToObject(Type.GetType((string)p.Value["t"], true), serializer);
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var json = new JObject();
            foreach (var p in properties.Where(p => p.Value != null))
            {
                Type t = p.Value.GetType();
                json[p.Key] = new JObject { ["t"] = t.FullName + ", " + t.Assembly.GetName().Name, ["v"] = JToken.FromObject(p.Value, serializer) };
            }
            File.WriteAllText(FilePath + ".new", json.ToString());
            File.Move(FilePath + ".new", FilePath, true);
            return Task.CompletedTask;
        }

        /// <summary>Models are BindableObjects: only the members they declare are kept.</summary>
        sealed class OwnMembersOnly : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
                => base.CreateProperties(type, memberSerialization).Where(p => p.DeclaringType.Assembly != typeof(BindableObject).Assembly).ToList();
        }
    }
}
