using System;
using Android.Content.PM;
using Android.OS;
using Android.App;
using Android.Content;
using DraveLio.Common.Infrastructure;

namespace brisaro.Common.Droid.Authentication
{
    //Helper Activity to parse the result of asking for permission 
    [Activity(Label = "PermissionActivity")]
    public class PermissionActivity : Activity
    {
        static Activity Current { get; set; }

        public PermissionActivity() { }

        public static void RequestLocationPermission()
        {
            // Started from whichever activity last started; this activity makes the request in
            // OnCreate, so its permission callback is the one invoked.
            Current = SharedApplication.CurrentActivity;
            Current.RunOnUiThread(() => Current.StartActivity(new Intent(Current, typeof(PermissionActivity))));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            const string permission = Android.Manifest.Permission.AccessFineLocation;
            // Request code 5 is sent but not checked when the result arrives.
            RequestPermissions(new[] { permission }, 5);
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
        /// Reports the result of the request made in OnCreate, then closes this activity.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            // An empty result, as when the dialog is cancelled, counts as denied.
            if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted){
                OnPermissionResultReturned(true);
            }
            else
            {
                OnPermissionResultReturned(false);
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Finish();
        }
    }
}
