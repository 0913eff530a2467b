/*
 * Holds location status for a Xamarin.Forms UI: whether permission was granted, whether location
 * services are available, a message and a list of coordinates. The first three are bindable
 * properties read and written through GetValue and SetValue, so setting them notifies bound views;
 * the coordinate list is a plain field.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace DraveLio.Common.DataContracts.MobileOnly
{
    public class LocationUpdates : BindableObject
    {
        /// <summary>
        /// The null default leaves the permission state unknown until a value is set, which is
        /// distinct from false.
        /// </summary>
        public static readonly BindableProperty PermissionGrantedProperty =
            BindableProperty.Create(
                propertyName: "PermissionGrantedPropertyName",
                returnType: typeof(bool?),
                declaringType: typeof(LocationUpdates),
                defaultValue: null,
                propertyChanged: null);

        public bool? PermissionGranted
        {
            get { return (bool?)GetValue(PermissionGrantedProperty); }
            set { SetValue(PermissionGrantedProperty, value); }
        }

        public static readonly BindableProperty LocationServicesAvailableProperty =
            BindableProperty.Create(
                propertyName: "LocationServicesAvailablePropertyName",
                returnType: typeof(bool?),
                declaringType: typeof(LocationUpdates),
                defaultValue: null,
                propertyChanged: null);

        public bool? LocationServicesAvailable
        {
            get { return (bool?)GetValue(LocationServicesAvailableProperty); }
            set { SetValue(LocationServicesAvailableProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string, so an unset message reads as empty rather than null.
        /// </summary>
        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(
                propertyName: "MessagePropertyName",
                returnType: typeof(string),
                declaringType: typeof(LocationUpdates),
                defaultValue: string.Empty,
                propertyChanged: null);

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Not bindable, so adding, removing or replacing coordinates raises no change
        /// notification; it starts as an empty list.
        /// </summary>
        public List<Coords> Coords = new List<Coords>();
    }
}
