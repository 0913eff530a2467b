/*
 * Checks whether Google Play services can be used on the device, which Firebase messaging depends
 * on. The check asks GoogleApiAvailability for a result code and treats anything other than
 * Success as unavailable.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Util;
using Firebase.Iid;
using Firebase.Messaging;
using Brisaro.Common.Droid.Notifications;
using Xamarin.Forms;
using Android.Widget;
using DraveLio.Common.Resources;

namespace Brisaro.Common.Droid.Notifications
{
    public class FireBaseNotifications
    {
        public bool IsGooglePlayServicesAvailable(Context context)
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                {
                    _ = Strings.DeviceNotSupported;
                }
                // Any non-success code returns false, whether or not the user can resolve the
                // error.
                return false;
            }
            return true;
        }
    }
}
