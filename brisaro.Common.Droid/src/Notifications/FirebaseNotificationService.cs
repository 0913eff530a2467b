/*
 * When Firebase issues a new instance-ID token, it is stored in TokenConstant.Token, and then
 * UpdateDeviceInformation is called on a new DeviceInformation.
 */
using Android.App;
using Firebase.Iid;
using Brisaro.DataContracts.Users;
using DraveLio.Common.Infrastructure;

namespace brisaro.Common.Droid.Notifications
{
    [Service]
    [IntentFilter(new [] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseNotificationService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            TokenConstant.Token = FirebaseInstanceId.Instance.Token;
            var device = new DeviceInformation();
            device.UpdateDeviceInformation();
        }
    }


    /// <summary>
    /// Process-wide holder for the latest token set by OnTokenRefresh.
    /// </summary>
    public class TokenConstant
    {
        public static string Token { get; set; }
    }
}
