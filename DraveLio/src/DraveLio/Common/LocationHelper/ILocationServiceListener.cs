using System;
using DraveLio.Common.DataContracts.MobileOnly;

namespace DraveLio.Common.LocationHelper
{
    /// <summary>
    /// The platform's location listener: fixes collect in LocationUpdates.Coords and each one
    /// raises LocationUpdated.
    /// </summary>
    public interface ILocationServiceListener
    {
        LocationUpdates LocationUpdates { get; set; }

        event EventHandler<LocationUpdatedEventArgs> LocationUpdated;

        bool CheckPermission();

        void StartListening();

        void StopListening();
    }

    public class LocationUpdatedEventArgs : EventArgs
    {
        public Coords Coordinates { get; set; }
    }
}
