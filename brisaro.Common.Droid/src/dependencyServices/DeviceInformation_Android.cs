/*
 * Reports device details to shared code as a Xamarin.Forms dependency. Model, brand and OS release
 * come from Build, device ID and carrier from a TelephonyManager taken once at construction, and
 * the notification token straight from Firebase.
 */
using DraveLio.Common.DependencyServices;
using Xamarin.Forms;
using Android.OS;
using Android.Telephony;
using Firebase.Iid;
using Serilog;

[assembly: Dependency(typeof(brisaro.Common.Droid.dependencyServices.DeviceInformation_Android))]
namespace brisaro.Common.Droid.dependencyServices
{
    internal class DeviceInformation_Android : IDeviceInformation
    {

        TelephonyManager telephonyManager { get; set; }

        public DeviceInformation_Android()
        {
            // Fetched from Forms.Context when the service is created, so both telephony properties
            // use that context's manager.
            telephonyManager = Forms.Context.GetSystemService(Android.Content.Context.TelephonyService) as TelephonyManager;
        }
        public string DeviceId
        {
            get
            {
                // Android returns DeviceId only with the phone-state permission.
                return telephonyManager.DeviceId;
            }
        }

        public string DeviceInformation
        {
            get
            {
                return Build.Model;
            }
        }

        public string OSVersion
        {
            get
            {
                return Build.VERSION.Release;
            }
        }

        public string Brand
        {
            get
            {
                return Build.Brand;
            }
        }

        public string Carrier
        {
            get
            {
                return telephonyManager.NetworkOperatorName;
            }
        }

        public string NotificationToken
        {
            get
            {
                // Reads the current Firebase token itself rather than TokenConstant.Token.
                return FirebaseInstanceId.Instance.Token;
            }
        }
    }
}
