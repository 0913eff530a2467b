// Stand-in for Mono.Android's Android.App, Android.Content, Android.OS and Android.Runtime: activities, the application, services, intents and the manifest attributes, run by the stand-in device (StandIn.Os).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using StandIn;

namespace Android.Runtime
{
    /// <summary>
    /// Only DoNotTransfer exists here; Mono.Android's enum also has TransferLocalRef and
    /// TransferGlobalRef.
    /// </summary>
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public static class Build
    {
        public static string Model => Os.Model;
        public static string Brand => Os.Brand;

        public static class VERSION
        {
            public static string Release => Os.Release;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ExcludeFromRecents = 0x800000, NoHistory = 0x40000000 }
    public class ComponentName : Java.Lang.Object { }

    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location", StorageService = "storage", TelephonyService = "phone";

        /// <summary>
        /// Gives the name of the assembly that holds the running Application type, where Android
        /// gives the package name from the manifest.
        /// </summary>
        public string PackageName => Os.Current.App.GetType().Assembly.GetName().Name;
        public Java.Lang.Object GetSystemService(string name) => Os.Current.SystemService(name);
        public Permission CheckCallingOrSelfPermission(string permission) => Os.Current.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        public void StartActivity(Intent intent) => Os.Current.StartActivity(intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", CategoryBrowsable = "android.intent.category.BROWSABLE",
            CategoryDefault = "android.intent.category.DEFAULT", ExtraReferrer = "android.intent.extra.REFERRER";
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        /// <summary>
        /// The context argument is ignored and only the activity type is kept as Component, where
        /// Android builds a ComponentName from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public Type Component { get; internal set; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public LaunchMode LaunchMode;
        public ScreenOrientation ScreenOrientation;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    public class Service : Context { }

    public class Application : Context
    {
        internal readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        /// <summary>
        /// Both arguments are ignored and no Java object is bound, unlike Mono.Android, which wraps
        /// the given handle.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivityDestroyed(Activity activity);
        }
    }

    /// <summary>
    /// Its lifecycle is run by the device (StandIn.Os); each step tells the application's lifecycle callbacks.
    /// </summary>
    public class Activity : Context
    {
        internal Life State;

        public Application Application { get; internal set; }
        public Intent Intent { get; set; }

        void Tell(Action<Application.IActivityLifecycleCallbacks> call)
        {
            if (Application != null) foreach (var c in Application.Callbacks.ToArray()) call(c);
        }

        protected internal virtual void OnCreate(Bundle savedInstanceState) => Tell(c => c.OnActivityCreated(this, savedInstanceState));
        protected internal virtual void OnStart() => Tell(c => c.OnActivityStarted(this));
        protected internal virtual void OnRestart() { }
        protected internal virtual void OnResume() => Tell(c => c.OnActivityResumed(this));
        protected internal virtual void OnPause() => Tell(c => c.OnActivityPaused(this));
        protected internal virtual void OnStop() => Tell(c => c.OnActivityStopped(this));
        protected internal virtual void OnDestroy() => Tell(c => c.OnActivityDestroyed(this));
        protected internal virtual void OnNewIntent(Intent intent) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void Finish() => Os.Current.Finish(this);

        public void RunOnUiThread(Action action)
        {
            if (Os.Current.IsMain) action();
            else Os.Current.Post(action);
        }

        public void RequestPermissions(string[] permissions, int requestCode) => Os.Current.RequestPermissions(this, permissions, requestCode);
    }
}
