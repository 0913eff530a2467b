// Stand-in for Xamarin.Forms.Platform.Android's Forms class and ExportRendererAttribute: Forms.Init runs Forms on the stand-in device (platform services on its main thread, alerts on its screen, renderers).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (Os.Current == null) Os.Start(activity.GetType().Assembly, null);
            Context = activity;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new StandInDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            // a new start of the app gets new dependency instances, as a new process would
            ((IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName);
            // Alerts are kept on the device's list until answered, rather than shown as dialogs as
            // Forms does on Android.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) => Os.Current.Alerts.Add(alert));
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Os.Current.IsMain;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Os.Current.Post(action);
            public Assembly[] GetAssemblies() => Os.Current.Assemblies;
            public void OpenUriAction(Uri uri) => Os.Current.View(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.OriginalString)));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 14 : size == NamedSize.Medium ? 17 : size == NamedSize.Large ? 22 : 14;

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                var os = Os.Current;
                Task.Delay(interval).ContinueWith(_ => os.Post(() => { if (callback()) StartTimer(interval, callback); }));
            }

            /// <summary>
            /// These members throw here, where Forms on Android implements them, so tickers and the
            /// animations that use them, hashes, named colors, streams, isolated storage, quitting
            /// and native sizes are unavailable.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }

        class StandInDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed 1080 by 1920 screen at scale 3, whatever the host machine is.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
