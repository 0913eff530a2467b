/*
 * Launches a Xamarin.Forms app on Android and receives links that use the brisaroc scheme.
 * OnCreate starts Firebase, the cached-image renderer and Forms, checks Google Play services, and
 * loads the shared App. Because the activity is single-task, links that arrive while it is running
 * come in through OnNewIntent. There they go either to the Stripe success handler or to the
 * authentication callback.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Net;
using Android.OS;
using Android.Runtime;
using FFImageLoading.Forms.Droid;
using Firebase;
using DraveLio_Customer;
using Brisaro.Common;
using brisaro.Common.Droid;
using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.Resources;
using Xamarin.Forms;
using FireBase = Brisaro.Common.Droid.Notifications.FireBaseNotifications;
using Log = Android.Util.Log;
using Application = Android.App.Application;
using Android.Content;

namespace brisaro.appcustomer.droid
{
    [Activity(Label = "NextdoorKid", Icon = "@drawable/Icon", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault }, DataScheme = "brisaroc")]
    public class MainActivity : ShareMainActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Firebase and the cached-image renderer are set up before base.OnCreate. Forms.Init
            // must run before LoadApplication constructs App.
            FirebaseApp.InitializeApp(this);
            CachedImageRenderer.Init();
            base.OnCreate(bundle);
            this.IsGooglePlayServicesAvailable(this);
            Forms.Init(this, bundle);
            LoadApplication(new App());
        }

        // Returns true only when GoogleApiAvailability reports ConnectionResult.Success. Any other
        // code, whether the user can resolve it or not, gives false.
        public bool IsGooglePlayServicesAvailable(Context context)
        {
            var googleApiInstance = GoogleApiAvailability.Instance;
            int resultCode = googleApiInstance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (googleApiInstance.IsUserResolvableError(resultCode))
                {
                    googleApiInstance.GetErrorString(resultCode);
                }
                else
                {
                    var message = Strings.DeviceNotSupported;
                }

                return false;
            }

            return true;
        }

        protected override void OnResume()
        {
            // Runs a separate Play services check through the FireBase notifications class and
            // writes the result to the debug log under the "OnResume" tag.
            var notifications = new FireBase();
            var isFirebaseAvailable = notifications.IsGooglePlayServicesAvailable(this);
            Log.Debug("OnResume", $"################################################\r\n\r\n\r\n{isFirebaseAvailable}\r\n\r\n\r\n##########################################");
            base.OnResume();
        }

        protected override void OnNewIntent(Intent intent)
        {
            // An intent with no data URI is ignored.
            var uri = intent.Data;

            if (uri != null)
            {
                
                if (uri.Fragment != null)
                {
                    if (uri.Fragment.ToUpper().Contains("STRIPE") || uri.ToString().ToUpper().Contains("STRIPE"))
                    {
                        App.OnStripeSuccess(uri.Fragment);
                        return;
                    }
                }

                // Gives the query to the auth callback, or the fragment when there is no query.
                AuthenticationModel.Model.HandleAuthCallback(uri.Query ?? uri.Fragment);
            }
        }

    }
    
    public class CustomExceptionHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
        {
               
        }
    }
}
