/*
 * Application class that registers itself for activity lifecycle callbacks. It keeps the last
 * created or started activity in CurrentActivity, which other classes use to launch activities and
 * get services.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Auth0.SDK;
using Brisaro.DataContracts.Users;
using Serilog;

namespace brisaro.Common.Droid
{
    public class SharedApplication : Application, Application.IActivityLifecycleCallbacks
	{
		public static Activity CurrentActivity;
		public static SharedApplication CurrentSharedApp;

		/// <summary>
		/// Xamarin.Android requires this handle constructor on Application subclasses.
		/// </summary>
		public SharedApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
			CurrentSharedApp = this;
			RegisterActivityLifecycleCallbacks(this);
		}



		public void Terms_PrivacyClicked(string type)
		{
		}

		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
			CurrentActivity = activity;
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
		}

		public void OnActivityResumed(Activity activity)
		{
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
		}

		public void OnActivityStarted(Activity activity)
		{
			// Nothing clears this on stop or destroy, so it may name an activity that is no longer
			// shown.
			CurrentActivity = activity;
		}

		public void OnActivityStopped(Activity activity)
		{
		}

	}
}
