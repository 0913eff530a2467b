/*
 * Starts sign-in and sign-out as a Xamarin.Forms dependency, opening sign-in pages in Custom Tabs.
 * Login and SocialLogin each build a URL and a CustomTabsIntent and launch it from a context they
 * fetch at call time. Logout goes through an Auth0Client. ServiceConnection is a separate path:
 * once bound to the Custom Tabs service, it warms the browser, opens a session and launches the
 * URL in its LaunchUrl property.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.CustomTabs;
using Android.Views;
using Android.Widget;
using Auth0.SDK;
using Brisaro.DataContracts.Users;
using DraveLio.Common.IdentityHelpers;

[assembly: Xamarin.Forms.Dependency(typeof(brisaro.Common.Droid.dependencyServices.Auth0Service))]
namespace brisaro.Common.Droid.dependencyServices
{
    public class Auth0Service : IAuth0Service
    {
        public event EventHandler<Auth0EventArgs> AuthenticationFinished; 
        const string Auth0Domain = "auth.example";
        const string Auth0ClientId = "YOUR_AUTH0_CLIENT_ID";

		Context context;
        CustomTabsActivityManager mgr;


		void OnAuthenticationFinish(Auth0EventArgs args)
		{
			// Copying the delegate first means a handler removed after the null check cannot leave
			// a null to invoke.
			var handler = AuthenticationFinished;
			if(handler != null)
			{
				handler(this, args); 
			}
		}

        public void VerifyToken(Auth0User_Xam user)
        {
            var client = new Auth0Client(Auth0Domain, Auth0ClientId);
        }


        public void storeCredentials(Auth0User_Xam user)
        {
        }

        /// <summary>
        /// Opens the hosted sign-in page rather than the Auth0 client, passing the state and whether
        /// the user is a provider as query values.
        /// </summary>
        public void Login()
        {
			// The context is fetched on each call, so it follows the latest ShareMainActivity
			// instance.
			context = ShareMainActivity.getContext();

			var url = Brisaro.Common.IdentityHelpers.AuthenticationModel.AuthUrl(DraveLio.Common.Infrastructure.Program.IsProvider);
			var builder = new CustomTabsIntent.Builder()
            .SetStartAnimations(context, Resource.Animation.abc_grow_fade_in_from_bottom, Resource.Animation.abc_shrink_fade_out_from_bottom )
            .EnableUrlBarHiding()
			.SetShowTitle(true);
			var customTabsIntent = builder.Build();
			// SetFlags replaces flags, so NoHistory is added to ExcludeFromRecents.
			customTabsIntent.Intent.SetFlags(ActivityFlags.ExcludeFromRecents);
            customTabsIntent.Intent.AddFlags(ActivityFlags.NoHistory);
			var uri = Android.Net.Uri.Parse(url);
			customTabsIntent.LaunchUrl(context, uri);
        }

        public void SocialLogin(string provider)
        {
            // Each call makes a fresh GUID, which becomes the OAuth state value.
            var state = Guid.NewGuid().ToString();

            context = Xamarin.Forms.Forms.Context;

            // This uses the implicit flow: response_type=token returns the token in the redirect,
            // connection picks the identity provider, and prompt=none asks the server not to show
            // a login page.
            var newurl = $"https://{Auth0Domain}/authorize?response_type=token&client_id={Auth0ClientId}&connection={provider}&redirect_uri=https://{Auth0Domain}/mobile&state={state}&prompt=none";
            var customTabsIntent = new CustomTabsIntent.Builder().Build();
            // Unlike Login, no NoHistory flag is added here, and no animations or title are set.
            customTabsIntent.Intent.SetFlags(ActivityFlags.ExcludeFromRecents);
            var uri = Android.Net.Uri.Parse(newurl);
            customTabsIntent.LaunchUrl(context, uri);
        }

        private void Mgr_NavigationEvent(int navigationEvent, Bundle extras)
        {
            
        }

        private void Mgr_ExtraCallback(object sender, CustomTabsActivityManager.ExtraCallbackEventArgs e)
        {
            
        }

        private void Mgr_CustomTabsServiceDisconnected(ComponentName name)
        {
            
        }

        private void Mgr_CustomTabsServiceConnected(ComponentName name, CustomTabsClient client)
        {
            // The redirect URI and scope are percent-encoded so that the scheme's :// and the
            // space in "openid profile" stay inside their query values.
            var uri = $"https://{Auth0Domain}/login?client={Auth0ClientId}&redirect_uri={Android.Net.Uri.Encode("brisaroc://Callback")}&response_type=token&scope={Android.Net.Uri.Encode("openid profile")}";
            var customTabsIntent = new CustomTabsIntent.Builder().Build();
            customTabsIntent.Intent.SetFlags(ActivityFlags.ExcludeFromRecents);
            mgr.LaunchUrl(uri, null);
        }

        public void Logout()
        {
            var client = new Auth0Client(Auth0Domain, Auth0ClientId);
            client.Logout();
        }
    }

    /// <summary>
    /// Launches LaunchUrl once the Custom Tabs service binds, so LaunchUrl must be set before
    /// binding.
    /// </summary>
    public class ServiceConnection : CustomTabsServiceConnection
	{
		public Android.Net.Uri LaunchUrl { get; set; }
        public Context Context { get; set; }

        public ServiceConnection(Android.Content.Context context)
        {
            Context = context;
        }

		public override void OnCustomTabsServiceConnected(ComponentName name, CustomTabsClient client)
		{
			Android.Util.Log.Verbose("CUSTOM_TABS", "ServiceConnected");
            var builder = new CustomTabsIntent.Builder()
                .SetStartAnimations(Context, Resource.Animation.abc_slide_in_bottom, Resource.Animation.abc_slide_out_bottom)
                .SetExitAnimations(Context, Resource.Animation.abc_slide_in_top, Resource.Animation.abc_slide_out_top)
                .EnableUrlBarHiding();
			var intent = builder.Build();
            intent.Intent.SetFlags(ActivityFlags.ExcludeFromRecents);
            // The referrer extra names this app's package, in the android-app scheme, as the
            // source of the navigation.
            intent.Intent.PutExtra(Intent.ExtraReferrer,
				Android.Net.Uri.Parse($"android-app://{Context.PackageName}"));
			// Warmup(0) asks the browser to start in advance, and 0 passes no flags.
			client.Warmup(0);
			var callback = new CustomTabsClient.OnNavigationEventDelegate((navigationEvent, extras) =>
			{
			});
			// The session's navigation callback ignores every event.
			client.NewSession(callback);
			intent.LaunchUrl(Context, LaunchUrl);
		}

		public override void OnServiceDisconnected(ComponentName name)
		{
			Android.Util.Log.Verbose("CUSTOM_TABS", "ServiceDisconnected");
		}
	}
}
