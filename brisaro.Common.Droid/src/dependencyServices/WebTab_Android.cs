using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.CustomTabs;
using DraveLio.Common.Infrastructure;
using Serilog;
using Xamarin.Forms;

[assembly: Dependency(typeof(brisaro.Common.Droid.dependencyServices.WebTab))]
namespace brisaro.Common.Droid.dependencyServices
{
    /// <summary>
    /// The static Tab holds the latest instance only, so launching a second tab replaces the
    /// first's Url and listener.
    /// </summary>
    public class WebTab : CustomTabsCallback, IWebTab
    {
        public event EventHandler<WebTabEventArgs> DidDisappear;

        public static WebTab Tab { get; set; }

        public string Url { get; set; }

        public void LaunchUrl(string url)
        {
            Tab = this;
            Url = url;

            // Opens through CustomActivity so that returning from the browser can be detected and
            // reported.
            Intent intent = new Intent(SharedApplication.CurrentActivity, typeof(CustomActivity));
            intent.PutExtra("url", url);
            SharedApplication.CurrentActivity.StartActivity(intent);
        }

        public static void OnFinish()
		{
			// Tab is null if no LaunchUrl has run in this process, and then nothing is raised.
			if (Tab?.DidDisappear != null)
			{
                Tab.DidDisappear(Tab, new WebTabEventArgs());
			}
		}
    }

    [Activity]
    public class CustomActivity : Activity
    {
        bool tabShown;

        /// <summary>
        /// Reads the URL from the intent extra, which a recreated activity gets again.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var url = Intent.GetStringExtra("url");
            var uri = Android.Net.Uri.Parse(url);
            var builder = new CustomTabsIntent.Builder();
            builder.EnableUrlBarHiding();
            var customTabsIntent = builder.Build();
            customTabsIntent.Intent.AddFlags(ActivityFlags.ExcludeFromRecents);
            customTabsIntent.Intent.AddFlags(ActivityFlags.NoHistory);
            customTabsIntent.LaunchUrl(this, uri);
        }

        protected override void OnResume()
        {
            // The first resume comes while launching, so tabShown is set only after it; the next
            // resume means the user came back from the tab, so the activity finishes.
            if (tabShown)
            {
                Finish();
            }
            tabShown = true;
            base.OnResume();
        }

        public override void Finish()
        {
            base.Finish();
            // Finish is overridden so every way of closing raises DidDisappear once the activity
            // is finishing.
            WebTab.OnFinish();
        }
    }

    public class WebTab_Android : IWebTab
    {
        public event EventHandler<WebTabEventArgs> DidDisappear;

        public void LaunchUrl(string url)
        {
            var context = Xamarin.Forms.Forms.Context;
            CustomTabsIntent.Builder builder = new CustomTabsIntent.Builder()
                .SetStartAnimations(context, Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out)
                .EnableUrlBarHiding()
                .SetShowTitle(true);
            CustomTabsIntent customTabsIntent = builder.Build();
            // NoHistory drops the tab from the back stack once the user leaves it.
            customTabsIntent.Intent.AddFlags(ActivityFlags.NoHistory);
            customTabsIntent.LaunchUrl(context, Android.Net.Uri.Parse(url));
        }

    }
}
