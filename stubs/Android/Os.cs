// Stand-in for the Android system of the stand-in device: its main thread, activity manager, browser, permission prompts, log and storage.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS.Storage;
using Android.Telephony;
using Android.Webkit;
using Xamarin.Forms.Internals;

[assembly: InternalsVisibleTo("Device")]

namespace StandIn
{
    enum Life { Created, Started, Resumed, Stopped, Destroyed }

    /// <summary>
    /// One run of the device: Start makes it current, Boot starts the app as Android does.
    /// </summary>
    public class Os
    {
        public static Os Current { get; private set; }
        public const string Model = "StandIn Phone", Brand = "standin", Release = "10", Carrier = "StandIn Mobile", Locale = "en-US";
        static long http;
        static readonly MeterListener httpMeter = CountHttp();

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread main;
        int pending, ops;
        readonly Assembly app;
        readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public readonly string DataDir;
        public readonly Assembly[] Assemblies;
        public readonly List<object> Stack = new List<object>();
        public readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        public readonly List<string> Log = new List<string>();
        public readonly HashSet<string> Granted;
        public readonly CookieManager Cookies = new CookieManager();
        public (Activity Activity, string[] Permissions, int Code)? Prompt;
        public Application App;
        public event Action Idle;

        Os(Assembly app, string dataDir)
        {
            this.app = app;
            DataDir = dataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(Path.Combine(dataDir, "system"));
            Directory.CreateDirectory(Path.Combine(dataDir, "files"));
            // the app's private folder is HOME and Environment.SpecialFolder.Personal, as Xamarin.Android sets them
            Environment.SetEnvironmentVariable("HOME", Path.Combine(dataDir, "files"));
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(dataDir, "files"));
            Assemblies = Collect(app);
            Granted = new HashSet<string>((Get("permissions") ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries));
            main = new Thread(Loop) { IsBackground = true, Name = "main" };
            main.Start();
        }

        public static Os Start(Assembly app, string dataDir)
        {
            Current?.Quit();
            return Current = new Os(app, dataDir ?? Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// As Android starts an app: resource ids, the [Application] class, then the launcher activity.
        /// </summary>
        public void Boot() => Post(() =>
        {
            app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetMethod("UpdateIdValues") != null)?.GetMethod("UpdateIdValues").Invoke(null, null);
            var type = Types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
            // Only the constructor runs; Os never calls an OnCreate on the application, as Android
            // does after creating it.
            App = (Application)Activator.CreateInstance(type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            StartActivity(new Intent(App, Types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
        });

        public void Quit()
        {
            queue.CompleteAdding();
            main.Join(5000);
            if (Current == this) Current = null;
        }

        // ---- main thread

        public bool IsMain => Thread.CurrentThread == main;

        public void Post(Action action)
        {
            Interlocked.Increment(ref pending);
            try { queue.Add(action); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }
        }

        public T Call<T>(Func<T> f)
        {
            if (IsMain) return f();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() => { try { done.SetResult(f()); } catch (Exception e) { done.SetException(e); } });
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits until the main thread is idle with no operation or HTTP request in flight, but for those
        /// waiting on the person (open alerts).
        /// </summary>
        public void Settle(int timeoutMs = 30000)
        {
            var until = Environment.TickCount64 + timeoutMs;
            for (var quiet = 0; quiet < 4 && Environment.TickCount64 < until; Thread.Sleep(25))
                quiet = Volatile.Read(ref pending) == 0 && Volatile.Read(ref ops) <= Alerts.Count && Interlocked.Read(ref http) == 0 ? quiet + 1 : 0;
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext(this));
            // The main thread always runs in en-US, whatever the host's culture.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(Locale);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Run(action);
                if (queue.Count == 0) Run(() => Idle?.Invoke());
                Interlocked.Decrement(ref pending);
            }
        }

        void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                // The exception is logged and the loop goes on to the next action, unlike Android,
                // where an uncaught exception on the main thread ends the app's process.
                Write('E', "AndroidRuntime", "FATAL EXCEPTION: main " + (e is TargetInvocationException ? e.InnerException : e).Message);
                Console.Error.WriteLine(e);
            }
        }

        class MainContext : SynchronizationContext
        {
            readonly Os os;
            public MainContext(Os os) { this.os = os; }
            public override void Post(SendOrPostCallback d, object state) => os.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => os.Call<object>(() => { d(state); return null; });
            public override void OperationStarted() => Interlocked.Increment(ref os.ops);
            public override void OperationCompleted() => Interlocked.Decrement(ref os.ops);
            public override SynchronizationContext CreateCopy() => this;
        }

        static MeterListener CountHttp()
        {
            var listener = new MeterListener { InstrumentPublished = (i, l) => { if (i.Meter.Name == "System.Net.Http" && i.Name == "http.client.active_requests") l.EnableMeasurementEvents(i); } };
            listener.SetMeasurementEventCallback<long>((i, value, tags, state) => Interlocked.Add(ref http, value));
            listener.Start();
            return listener;
        }

        // ---- the app's assemblies and what their manifest declares

        static Assembly[] Collect(Assembly app)
        {
            var all = new Dictionary<string, Assembly>();
            bool Framework(string name) => name.StartsWith("System") || name.StartsWith("Microsoft") || name == "mscorlib" || name == "netstandard";
            void Add(Assembly a)
            {
                if (Framework(a.GetName().Name) || !all.TryAdd(a.FullName, a)) return;
                foreach (var r in a.GetReferencedAssemblies().Where(r => !Framework(r.Name)))
                    try { Add(Assembly.Load(r)); } catch (IOException) { }
            }
            Add(app);
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) Add(a);
            return all.Values.ToArray();
        }

        IEnumerable<Type> Types => Assemblies.SelectMany(a =>
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        });

        public List<T> CreateServices<T>(string action) => Types
            .Where(t => typeof(T).IsAssignableFrom(t) && t.GetCustomAttribute<ServiceAttribute>() != null && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)))
            .Select(t => (T)Activator.CreateInstance(t)).ToList();

        public Java.Lang.Object SystemService(string name)
        {
            if (!services.ContainsKey(name))
                services[name] = name == Context.TelephonyService ? new TelephonyManager() : name == Context.LocationService ? new LocationManager() : name == Context.StorageService ? (Java.Lang.Object)new StorageManager() : null;
            return services[name];
        }

        // ---- the device's own storage and log

        public string Get(string name)
        {
            var path = Path.Combine(DataDir, "system", name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public void Set(string name, string value) => File.WriteAllText(Path.Combine(DataDir, "system", name), value);

        public static int Write(char level, string tag, string message)
        {
            var line = $"{level}/{tag}: {string.Join(" ", message.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))}";
            var log = Current?.Log;
            if (log != null) lock (log) log.Add(line);
            return line.Length;
        }

        // ---- activity manager: runs on the main thread after the callback that asked for it, as Android does

        public object Top => Stack.LastOrDefault();

        public void StartActivity(Intent intent) => Post(() =>
        {
            if (intent.Component == null) { View(intent); return; }
            var below = Top;
            Down(below, Life.Started);
            var a = (Activity)Activator.CreateInstance(intent.Component);
            a.Intent = intent;
            a.Application = App;
            Stack.Add(a);
            // savedInstanceState is always null because activities are never recreated from saved
            // state here.
            a.OnCreate(null);
            Up(a);
            Down(below, Life.Stopped);
        });

        public void OpenTab(string url) => Post(() =>
        {
            var below = Top;
            Down(below, Life.Started);
            var tab = new WebView(App) { Tab = true };
            Stack.Add(tab);
            tab.LoadUrl(url);
            Down(below, Life.Stopped);
        });

        public void Finish(Activity a) => Post(() =>
        {
            if (!Stack.Remove(a)) return;
            Down(a, Life.Started);
            if (Top is Activity below) Up(below);
            Down(a, Life.Destroyed);
        });

        /// <summary>
        /// An ACTION_VIEW intent: web addresses open in the browser, other schemes go to the activity whose
        /// IntentFilter names them; a SingleTask one already running has what is above it cleared and gets OnNewIntent.
        /// </summary>
        public void View(Intent intent) => Post(() =>
        {
            var uri = intent.Data.ToString();
            if (uri.StartsWith("http://") || uri.StartsWith("https://")) { OpenTab(uri); return; }
            // Only the action and the data scheme are matched; the filter's categories are not
            // checked, unlike Android, which needs CATEGORY_DEFAULT for an implicit start.
            var type = Types.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action) && f.DataScheme == intent.Data.Scheme));
            var running = Stack.OfType<Activity>().LastOrDefault(a => a.GetType() == type);
            // When no filter matches, only a warning is logged; otherwise SingleTop is treated as
            // Multiple, so a new instance is made where Android would hand the intent to a
            // SingleTop activity already on top through OnNewIntent.
            if (type == null) Write('W', "ActivityManager", "No Activity found to handle " + uri);
            else if (running == null || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode != LaunchMode.SingleTask) { intent.Component = type; StartActivity(intent); }
            else
            {
                foreach (var above in Stack.Skip(Stack.IndexOf(running) + 1).Reverse().ToList()) { Stack.Remove(above); Down(above, Life.Destroyed); }
                Down(running, Life.Started);
                running.OnNewIntent(intent);
                Up(running);
            }
        });

        /// <summary>
        /// Back closes an open dialog or browser tab, else goes to the top activity.
        /// </summary>
        public void Back() => Post(() =>
        {
            if (Alerts.Count > 0 && Top is Xamarin.Forms.Platform.Android.FormsAppCompatActivity) Answer(Alerts[0], false);
            else if (Prompt != null) Answer(false);
            else if (Top is WebView) { Stack.RemoveAt(Stack.Count - 1); if (Top is Activity a) Up(a); }
            else (Top as Activity)?.OnBackPressed();
        });

        public void Answer(AlertArguments alert, bool result)
        {
            Alerts.Remove(alert);
            alert.SetResult(result);
        }

        void Up(Activity a)
        {
            if (a.State == Life.Stopped) { a.State = Life.Started; a.OnRestart(); a.OnStart(); }
            if (a.State == Life.Created) { a.State = Life.Started; a.OnStart(); }
            if (a.State == Life.Started) { a.State = Life.Resumed; a.OnResume(); }
        }

        void Down(object o, Life to)
        {
            if (!(o is Activity a)) return;
            if (a.State == Life.Resumed) { a.State = Life.Started; a.OnPause(); }
            if (to >= Life.Stopped && a.State == Life.Started) { a.State = Life.Stopped; a.OnStop(); }
            if (to == Life.Destroyed && a.State == Life.Stopped) { a.State = Life.Destroyed; a.OnDestroy(); }
        }

        // ---- runtime permissions: a prompt the person answers

        public void RequestPermissions(Activity a, string[] permissions, int code) => Post(() =>
        {
            Prompt = (a, permissions, code);
            if (permissions.All(Granted.Contains)) Answer(true);
            else Down(a, Life.Started);
        });

        public void Answer(bool allow)
        {
            var (a, permissions, code) = Prompt.Value;
            Prompt = null;
            if (allow) Granted.UnionWith(permissions);
            Set("permissions", string.Join("\n", Granted));
            a.OnRequestPermissionsResult(code, permissions, permissions.Select(p => Granted.Contains(p) ? Permission.Granted : Permission.Denied).ToArray());
            Up(a);
        }

        // ---- the network: this machine only

        public void Fetch(string url, Action<string, string, byte[]> done)
        {
            Interlocked.Increment(ref ops);
            Task.Run(async () =>
            {
                (string Location, string Type, byte[] Body) page;
                try
                {
                    var host = new Uri(url).Host;
                    // Only this machine's loopback names are reached; any other host gives the
                    // error page below, where a real device would go out to the network.
                    if (host != "127.0.0.1" && host != "localhost" && host != "[::1]") throw new HttpRequestException(host + ": the stand-in device reaches only this machine");
                    using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = Cookies.Jar }))
                    using (var response = await client.GetAsync(url))
                        page = ((int)response.StatusCode / 100 == 3 ? response.Headers.Location?.OriginalString : null, response.Content.Headers.ContentType?.MediaType, await response.Content.ReadAsByteArrayAsync());
                }
                catch (Exception e)
                {
                    page = (null, "text/plain", Encoding.UTF8.GetBytes("This site can't be reached: " + e.Message));
                }
                Post(() => { Interlocked.Decrement(ref ops); done(page.Location, page.Type, page.Body); });
            });
        }
    }
}
