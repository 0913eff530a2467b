/*
 * Logs the sender and notification body of each Firebase message to the Android debug log under
 * TAG, and does nothing else with it.
 */
using Android.App;
using Android.Util;
using Firebase.Messaging;
using Brisaro.DataContracts.Users;

namespace brisaro.Common.Droid.Notifications
{
    [Service]
    [IntentFilter(new [] {"com.google.firebase.MESSAGING_EVENT"})]
    public class NKFirebaseMessagingService : FirebaseMessagingService
    {
        // Log tag under which every received message appears.
        const string TAG = "NKFirebaseMessagingService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            // GetNotification returns null for data-only messages, which log no body.
            Log.Debug(TAG, string.Format("From: {0}\r\nMessage: {1}", message.From, message.GetNotification()?.Body));
        }
    }
}
