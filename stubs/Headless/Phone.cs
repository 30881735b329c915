// The phone stand-in: Xamarin.Forms' platform services (one UI thread, timers, a ticker for
// animations, named sizes) so the real App and its pages run without a phone; what the phone
// would do outside the app (open a link, a file, a mail) is recorded and printed as one line;
// pickers answer with the file named by the start program's `pick PATH`; its network goes off
// and on (`offline` / `online`).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    /// <summary>A list on screen whose rows the user can tap (`row LIST N`).</summary>
    public interface IRowList
    {
        IList Rows { get; }
        void TapRow(int index);

        /// <summary>A view shown above the rows, not numbered with them (a list's header), or null.</summary>
        View Header => null;
    }

    /// <summary>A control the user can pull to refresh (`refresh LIST`).</summary>
    public interface IRefreshable
    {
        void Refresh();
        /// <summary>Whether the app listens to this pull (a handler or command is set).</summary>
        bool Heard { get; }
    }

    public static class Phone
    {
        static UiThread ui;
        static readonly object gate = new object();

        /// <summary>What the phone did outside the app, in order: "open URL", "browser URL", "mail …".</summary>
        public static readonly List<string> OutsideLog = new List<string>();
        public static event Action<string> WentOutside;

        /// <summary>The file the next picker answers with (set by `pick PATH`); null answers "cancelled".</summary>
        public static string PickedFile { get; set; }

        public static string TakePickedFile()
        {
            var path = PickedFile;
            PickedFile = null;
            return path;
        }

        public static void Outside(string what)
        {
            lock (OutsideLog) OutsideLog.Add(what);
            WentOutside?.Invoke(what);
        }

        public static bool Quit { get; private set; }

        public static void RequestQuit() => Quit = true;

        /// <summary>The phone's network: off (the start program's `offline`), the connectivity plugin reports none.</summary>
        public static bool Online { get; set; } = true;

        /// <summary>Installs the platform services once; later calls do nothing.</summary>
        public static void Start()
        {
            lock (gate)
            {
                if (ui != null) return;
                ui = new UiThread();
                Device.PlatformServices = new PlatformServices(ui);
                Device.Info = new PhoneInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.RightToLeft);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IDeserializer, PropertiesStore>();
                DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
                MessagingCenter.Subscribe<Page, AlertArguments>(ui, Page.AlertSignalName, (page, alert) => { lock (Alerts) Alerts.Add(alert); });
            }
        }

        /// <summary>Alerts on screen, oldest first, until the user taps one of their buttons.</summary>
        public static readonly List<AlertArguments> Alerts = new List<AlertArguments>();

        /// <summary>Requests the app has sent and not yet had an answer to.</summary>
        internal static int RequestsInFlight;
        /// <summary>When the last answer came (its body is read and handed on after that).</summary>
        internal static long LastAnswerTicks;

        /// <summary>
        /// Starts an app as the phone does: creates it on the UI thread, becomes its platform
        /// (the modal pages it pushes; a new main page drops them) and sends it the start.
        /// </summary>
        public static T Launch<T>(Func<T> create) where T : Application
        {
            Start();
            return Run(() =>
            {
                var app = create();
                var proxy = (NavigationProxy)typeof(Application).GetProperty("NavigationProxy", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app);
                var navigation = new PhoneNavigation(app);
                proxy.Inner = navigation;
                app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) navigation.Modals.Clear(); };
                app.SendStart();
                return app;
            });
        }

        /// <summary>Runs the action on the UI thread and waits for it, including what it awaits on that thread.</summary>
        public static void Run(Action action) => Run(() => { action(); return Task.CompletedTask; });

        public static void Run(Func<Task> action)
        {
            Start();
            ui.Invoke(action).GetAwaiter().GetResult();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default;
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>Lets queued UI work, the app's requests and its async handlers run until all is quiet or the time is up.</summary>
        public static void Settle(int milliseconds = 10000) => ui?.Settle(milliseconds);
    }

    sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        int pending;
        /// <summary>The app's async void methods (event handlers, commands) started on this thread and not yet done.</summary>
        int operations;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsUiThread => Thread.CurrentThread == thread;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try { callback(state); }
                catch (Exception e) { Console.Error.WriteLine("UI thread: " + e); }
                finally { Interlocked.Decrement(ref pending); }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref pending);
            queue.Add((d, state));
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
                done.Wait();
                if (error != null) throw error;
            }
        }

        public Task Invoke(Func<Task> action)
        {
            if (IsUiThread) return action();
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async _ =>
            {
                try { await action(); tcs.SetResult(true); }
                catch (Exception e) { tcs.SetException(e); }
            }, null);
            return tcs.Task;
        }

        static bool AlertShown()
        {
            lock (Phone.Alerts) return Phone.Alerts.Count > 0;
        }

        public void Settle(int milliseconds)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            int quiet = 0;
            while (DateTime.UtcNow < end && quiet < 5)
            {
                Thread.Sleep(20);
                bool answered = DateTime.UtcNow.Ticks - Interlocked.Read(ref Phone.LastAnswerTicks) > TimeSpan.TicksPerMillisecond * 300;
                // An answer's body is read and turned into the app's objects off this thread, and a
                // handler may wait (Task.Delay, Task.Run) with nothing queued or in flight: what an
                // action started is done when its handlers are, unless they wait for the user's alert.
                bool done = Volatile.Read(ref operations) == 0 || AlertShown();
                quiet = Volatile.Read(ref pending) == 0 && Volatile.Read(ref Phone.RequestsInFlight) == 0 && answered && done ? quiet + 1 : 0;
            }
        }
    }

    /// <summary>Counts the HTTP requests in flight, from the runtime's own diagnostics events.</summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref Phone.RequestsInFlight);
            else if (e.Key == "System.Net.Http.Response")
            {
                Interlocked.Exchange(ref Phone.LastAnswerTicks, DateTime.UtcNow.Ticks);
                Interlocked.Decrement(ref Phone.RequestsInFlight);
            }
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    sealed class PlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        static readonly HttpClient http = new HttpClient();

        public PlatformServices(UiThread ui) { this.ui = ui; }

        public bool IsInvokeRequired => !ui.IsUiThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);
        public Ticker CreateTicker() => new PhoneTicker(ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 14;
                case NamedSize.Large: return 18;
                case NamedSize.Body: return 14;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 22;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            => await http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();

        public void OpenUriAction(Uri uri) => Phone.Outside("open " + uri.OriginalString);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Post(__ =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => Phone.RequestQuit();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            double width = 100, height = 20;
            if (view is Label label && label.Text != null) width = Math.Min(8 * label.Text.Length, 360);
            return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? width : Math.Min(width, widthConstraint), height));
        }
    }

    /// <summary>The platform's navigation: the modal pages over the main page.</summary>
    sealed class PhoneNavigation : INavigation
    {
        readonly Application app;
        public readonly List<Page> Modals = new List<Page>();
        public PhoneNavigation(Application app) { this.app = app; }

        public IReadOnlyList<Page> ModalStack => Modals;
        public IReadOnlyList<Page> NavigationStack => new Page[0];

        public Task PushModalAsync(Page page) => PushModalAsync(page, false);
        public Task PushModalAsync(Page page, bool animated)
        {
            page.Parent = app;
            Modals.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(false);
        public Task<Page> PopModalAsync(bool animated)
        {
            if (Modals.Count == 0) return Task.FromResult<Page>(null);
            var page = Modals[Modals.Count - 1];
            Modals.RemoveAt(Modals.Count - 1);
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException("no navigation page here");
        public void RemovePage(Page page) => throw new NotSupportedException("no navigation page here");
        public Task<Page> PopAsync() => throw new NotSupportedException("no navigation page here");
        public Task<Page> PopAsync(bool animated) => PopAsync();
        public Task PopToRootAsync() => PopAsync();
        public Task PopToRootAsync(bool animated) => PopAsync();
        public Task PushAsync(Page page) => throw new NotSupportedException("no navigation page here");
        public Task PushAsync(Page page, bool animated) => PushAsync(page);
    }

    /// <summary>The app's own storage (the image cache): a folder under this machine's temp directory.</summary>
    sealed class AppStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "melvilin-phone-" + Environment.ProcessId);
        static string Full(string path) => Path.Combine(root, path.TrimStart('/', '\\'));

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    sealed class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        Timer timer;
        public PhoneTicker(UiThread ui) { this.ui = ui; }
        protected override void EnableTimer() => timer = new Timer(_ => ui.Post(__ => SendSignals(), null), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties kept for as long as the program runs.</summary>
    sealed class PropertiesStore : IDeserializer
    {
        static IDictionary<string, object> saved = new Dictionary<string, object>();
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(saved));
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            saved = new Dictionary<string, object>(properties);
            return Task.CompletedTask;
        }
    }
}
