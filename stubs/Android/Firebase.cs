// Stand-in for Xamarin.Firebase (Firebase, Firebase.Iid, Firebase.Messaging): the device issues the app's token and delivers push messages to the [Service] classes whose IntentFilter names the event.
using System;
using Android.Content;
using StandIn;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp InitializeApp(Context context)
        {
            var os = Os.Current;
            if (os.Get("fcm_token") == null)
            {
                os.Set("fcm_token", "fcm-" + Guid.NewGuid().ToString("N"));
                os.Post(() => os.CreateServices<Iid.FirebaseInstanceIdService>("com.google.firebase.INSTANCE_ID_EVENT").ForEach(s => s.OnTokenRefresh()));
            }
            return new FirebaseApp();
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => Os.Current.Get("fcm_token");
    }

    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        internal static void Deliver(string text) => Os.Current.Post(() =>
            Os.Current.CreateServices<FirebaseMessagingService>("com.google.firebase.MESSAGING_EVENT").ForEach(s => s.OnMessageReceived(new RemoteMessage(text))));
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        internal RemoteMessage(string body) { notification = body == null ? null : new Notification(body); }

        /// <summary>
        /// Always "push" here, where Firebase gives the sender's ID or the topic the message came
        /// through.
        /// </summary>
        public string From => "push";
        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string body) { Body = body; }
            public string Body { get; }
        }
    }
}
