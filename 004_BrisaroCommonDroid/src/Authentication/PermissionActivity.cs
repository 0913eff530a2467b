using System;
using Android.Content.PM;
using Android.OS;
using Android.App;
using Android.Content;
using DraveLio.Common.Infrastructure;

namespace brisaro.Common.Droid.Authentication
{
    //Helper Activity to parse the resulf of asking for permission 
    [Activity(Label = "PermissionActivity")]
    public class PermissionActivity : Activity
    {
        static Activity Current { get; set; }

        public PermissionActivity() { }

        public static void RequestLocationPermission()
        {
            // Requests through whichever activity last started, not this one, so that activity's
            // permission callback is the one invoked.
            Current = SharedApplication.CurrentActivity;
            const string permissions = Android.Manifest.Permission.AccessFineLocation;
            // Request code 5 is sent but not checked when the result arrives.
            Current.RunOnUiThread(() => Current.RequestPermissions(new[] { permissions }, 5));
        }
        public static event EventHandler<PermissionResultEventArgs> PermissionResultReturned;
        void OnPermissionResultReturned(bool granted)
        {
            if (PermissionResultReturned != null)
            {
                PermissionResultReturned(this, new PermissionResultEventArgs { Granted = granted });
            }
        }
        /// <summary>
        /// Runs only if this activity receives the result; requests made through another activity
        /// do not arrive here.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            // An empty result, as when the dialog is cancelled, counts as denied.
            if (grantResults != null && grantResults.Length > 0 && (int)grantResults[0] == (int)Permission.Granted){
                OnPermissionResultReturned(true);
            }
            else
            {
                OnPermissionResultReturned(false);
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
