// Stand-in for Xamarin.Android.Support.CustomTabs: a Custom Tab opens the stand-in device's browser.
using Android.Content;
using Android.OS;
using StandIn;

namespace Android.Support.CustomTabs
{
    public class CustomTabsIntent
    {
        public Intent Intent { get; } = new Intent(Intent.ActionView, null);

        public void LaunchUrl(Context context, Android.Net.Uri url) => Os.Current.OpenTab(url.ToString());

        public class Builder
        {
            /// <summary>
            /// Each builder setting is ignored here and Build gives the same plain tab, unlike the
            /// support library, which applies them to the tab it opens.
            /// </summary>
            public Builder SetStartAnimations(Context context, int enterResId, int exitResId) => this;
            public Builder SetExitAnimations(Context context, int enterResId, int exitResId) => this;
            public Builder EnableUrlBarHiding() => this;
            public Builder SetShowTitle(bool showTitle) => this;
            public CustomTabsIntent Build() => new CustomTabsIntent();
        }
    }

    public class CustomTabsCallback : Java.Lang.Object { }

    public class CustomTabsClient : Java.Lang.Object
    {
        public delegate void OnNavigationEventDelegate(int navigationEvent, Bundle extras);

        public bool Warmup(long flags) => true;
        public void NewSession(OnNavigationEventDelegate callback) { }
    }

    public abstract class CustomTabsServiceConnection : Java.Lang.Object
    {
        public abstract void OnCustomTabsServiceConnected(ComponentName name, CustomTabsClient client);
        public abstract void OnServiceDisconnected(ComponentName name);
    }

    public class CustomTabsActivityManager : Java.Lang.Object
    {
        public class ExtraCallbackEventArgs : System.EventArgs { }

        public void LaunchUrl(string url, CustomTabsIntent intent) => Os.Current.OpenTab(url);
    }
}
