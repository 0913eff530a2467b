/*
 * Base Forms activity that publishes its latest instance through static fields and turns location
 * permission answers into a PermissionResultReturned event. RequestLocationPermissions asks on the
 * UI thread, and OnRequestPermissionsResult reports the first result.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace brisaro.Common.Droid
{
	public class ShareMainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity

	{
		static Context context;
		public static ShareMainActivity CurrentSharedMainActivity;

		/// <summary>
		/// Each construction replaces both statics, so getContext returns the most recently created
		/// instance.
		/// </summary>
		public ShareMainActivity()
		{
			CurrentSharedMainActivity = this;
			context = this;
		}

		public static Context getContext()
		{
			return context;
		}

		protected override void OnStart()
		{
			base.OnStart();
		}

		/// <summary>
		///     Asks the user for permission to use the device's fine location.
		///     The answer is reported through the PermissionResultReturned event.
		/// </summary>
		public void RequestLocationPermissions()
		{
			string[] permissionsGroup =
			{
				Android.Manifest.Permission.AccessFineLocation
			};
			// Request code 5 is the same one PermissionActivity uses, and the result callback does
			// not check it.
			RunOnUiThread(() => { RequestPermissions(permissionsGroup, 5); });
		}

		public event EventHandler<PermissionResultEventArgs> PermissionResultReturned;

		private void OnPermissionResultReturned(bool granted)
		{
			if (PermissionResultReturned != null)
			{
                PermissionResultReturned(this, new PermissionResultEventArgs { Granted = granted});
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions,[GeneratedEnum] Permission[] grantResults)
		{
			// Empty results, as when the request is interrupted, count as denied.
			if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
			{
				// granted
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
