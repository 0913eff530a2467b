/*
 * Supplies location readings to shared code as a Xamarin.Forms dependency. StartListening first
 * checks fine-location permission. When it is missing, CheckPermission subscribes to
 * PermissionActivity's result and launches it, and a grant calls StartListening again. With
 * permission, the best enabled provider for coarse accuracy and medium power is asked for every
 * update, and its last known location is fed in at once. Each reading is appended to
 * LocationUpdates.Coords and LocationUpdated is raised with the newest one, while a disabled
 * provider stops the updates.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using DraveLio.Common.DataContracts.MobileOnly;
using DraveLio.Common.LocationHelper;
using DraveLio.Common.Resources;
using DraveLio.Common.Infrastructure;
using DeviceInformation = DraveLio.Common.Infrastructure.DeviceInformation;
using brisaro.Common.Droid.Authentication;
using DraveLio.Common.DependencyServices;
using Brisaro.DataContracts.Users;

[assembly: Xamarin.Forms.Dependency(typeof(brisaro.Common.Droid.Location.LocationListener))]
namespace brisaro.Common.Droid.Location
{
    //Allows the app to listen for location events
    public class LocationListener : Java.Lang.Object, ILocationListener, ILocationServiceListener
    {
        /// <summary>
        /// Set by StartListening and cleared by StopListening; null means no updates are requested.
        /// </summary>
        private LocationManager locationManager;

        //this method uses the coordinate data class
        public LocationUpdates LocationUpdates { get; set; }

        public LocationListener()
        {
            LocationUpdates = new LocationUpdates();
        }

        public event EventHandler<LocationUpdatedEventArgs> LocationUpdated;

        private void OnLocationUpdated()
        {
            // Reads the last entry, which OnLocationChanged has just added, so the list is not
            // empty here.
            if (LocationUpdated != null)
                LocationUpdated(this, new LocationUpdatedEventArgs { Coordinates = LocationUpdates.Coords[LocationUpdates.Coords.Count - 1] });
        }

        public bool CheckPermission()
        {
            // Permission is checked against ShareMainActivity's static context, while the manager
            // below comes from SharedApplication.CurrentActivity.
            if (ShareMainActivity.getContext().CheckCallingOrSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                return true;
            }
            // Removed before being added, so repeated ungranted calls start listening once when
            // granted.
            PermissionActivity.PermissionResultReturned -= PermissionActivity_PermissionResultReturned;
            PermissionActivity.PermissionResultReturned += PermissionActivity_PermissionResultReturned;

            PermissionActivity.RequestLocationPermission();

            // False means a request is pending, and its result arrives later through the event
            // handler.
            return false;
        }

        void PermissionActivity_PermissionResultReturned(object sender, Authentication.PermissionResultEventArgs e)
        {
            // A denial leaves listening off until StartListening is called again.
            if (e.Granted == true)
            {
                StartListening();
            }
        }

        public void StartListening()
        {

            if (!CheckPermission())
            {
                return;
            }
            var activity = SharedApplication.CurrentActivity;
            locationManager = activity.GetSystemService(Context.LocationService) as LocationManager;

            var criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Coarse,
                PowerRequirement = Power.Medium
            };
            // get the best provider depending on the criteria
            var provider = locationManager.GetBestProvider(criteriaForLocationService, true);

            // the last known location of this provider
#pragma warning disable CS0618 // Type or member is obsolete
            if (provider != null) {
				// A minimum time and distance of zero ask for every update the provider produces.
				locationManager.RequestLocationUpdates(provider, 0, 0, this);
				// The last known location is reported at once, so listeners need not wait for the
				// first update.
				var location = locationManager.GetLastKnownLocation(provider);
                if (location != null)
                {
                    OnLocationChanged(location);
                }
            } else {
                // No enabled provider matched, so only a message is left for shared code and
                // nothing is requested.
                LocationUpdates.Message = Strings.LocationNotEnabledMessage;
            }
#pragma warning restore CS0618 // Type or member is obsolete
		}

        public void StopListening()
        {
            if (locationManager != null)
            {
				locationManager.RemoveUpdates(this);
                locationManager = null;
            }
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
            // Location.Time is in milliseconds since the Unix epoch, in UTC.
            LocationUpdates.Coords.Add(new Coords()
            {
                Lattitude = location.Latitude,
                Longitude = location.Longitude,
                Altitude = location.Altitude,
                Accuracy = location.Accuracy,
                UTCOfFix = location.Time
            });

            OnLocationUpdated();
        }

        public void OnProviderDisabled(string provider)
        {
            StopListening();
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras)
        {
        }
    }
}
