// Stand-in for Mono.Android's device APIs (Android.Net.Uri, Android.Util.Log, Android.Manifest, Android.Telephony, Android.Locations, Android.OS.Storage, Android.Content.Res, Android.Graphics): values and fixes of the stand-in device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using StandIn;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        /// <summary>
        /// EscapeDataString also escapes the characters ! ' ( ) *, which Android's Uri.encode
        /// leaves as they are.
        /// </summary>
        public static string Encode(string s) => System.Uri.EscapeDataString(s);

        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public string Fragment => text.Contains('#') ? System.Uri.UnescapeDataString(text.Substring(text.IndexOf('#') + 1)) : null;
        public string Query => RawQuery == null ? null : System.Uri.UnescapeDataString(RawQuery);

        public string Path
        {
            get
            {
                var s = text.Split('#', '?')[0];
                var i = s.IndexOf("://");
                // A path is looked for only after "://", so "myapp:/cb" gives "" here, where
                // Android gives "/cb".
                var slash = i < 0 ? -1 : s.IndexOf('/', i + 3);
                return slash < 0 ? "" : System.Uri.UnescapeDataString(s.Substring(slash));
            }
        }

        string RawQuery
        {
            get
            {
                var s = text.Split('#')[0];
                return s.Contains('?') ? s.Substring(s.IndexOf('?') + 1) : null;
            }
        }

        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Dip = 1 }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Os.Write('D', tag, msg);
        public static int Verbose(string tag, string msg) => Os.Write('V', tag, msg);
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId
        {
            get
            {
                // No permission is checked, unlike Android, which throws a SecurityException when
                // the app lacks the phone-state permission; the 15 random digits are kept in the
                // device's storage, so they last as long as its data folder.
                if (Os.Current.Get("device_id") == null) Os.Current.Set("device_id", string.Concat(Enumerable.Range(0, 15).Select(_ => Random.Shared.Next(10))));
                return Os.Current.Get("device_id");
            }
        }

        public string NetworkOperatorName => Os.Carrier;
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Locations
{
    public enum Accuracy { Fine = 1, Coarse = 2 }
    public enum Power { Low = 1, Medium = 2, High = 3 }
    public enum Availability { OutOfService, TemporarilyUnavailable, Available }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    /// <summary>
    /// The device has one provider, "gps", fed by the device's gps command.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        readonly List<ILocationListener> listeners = new List<ILocationListener>();
        Location last;

        public string GetBestProvider(Criteria criteria, bool enabledOnly) => "gps";
        /// <summary>
        /// Provider, time and distance are ignored: each listener gets every fix, where Android
        /// throttles updates by minTime and minDistance.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) => listeners.Add(listener);
        public Location GetLastKnownLocation(string provider) => last;
        public void RemoveUpdates(ILocationListener listener) => listeners.Remove(listener);

        internal void Fix(double latitude, double longitude, float accuracy)
        {
            last = new Location { Latitude = latitude, Longitude = longitude, Accuracy = accuracy, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            foreach (var listener in listeners.ToArray()) listener.OnLocationChanged(last);
        }
    }
}

namespace Android.OS.Storage
{
    public class StorageManager : Java.Lang.Object
    {
        public IList<StorageVolume> StorageVolumes => new List<StorageVolume> { new StorageVolume() };
    }

    public class StorageVolume : Java.Lang.Object
    {
        public string GetDescription(Context context) => "Internal shared storage";
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public AssetManager Assets { get; } = new AssetManager();
    }

    /// <summary>
    /// The app's assets are the files in Assets/ beside it.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        static string Folder(string path) => System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", path.Trim('/'));

        public string[] List(string path) => Directory.Exists(Folder(path)) ? Directory.GetFileSystemEntries(Folder(path)).Select(System.IO.Path.GetFileName).ToArray() : new string[0];
        public Stream Open(string fileName) => File.OpenRead(Folder(fileName));
    }
}
