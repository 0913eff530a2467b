/*
 * A reusable view of five address entries with Submit and Cancel buttons. Submit reads the
 * entries' text at the moment of the click into a new Location and raises SubmitClicked with it
 * inside CustomEventArgs. Cancel raises CancelClicked with no data. The form neither checks nor
 * clears its entries, and it leaves Latitude and Longitude unset.
 */
using System;
using Brisaro.DataContracts.Location;
using DraveLio.Common.Resources;
using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    /// <summary>
    /// Entry fields for a street address; Submit hands them over as a Location, Cancel only reports it.
    /// </summary>
    public class AddressForm : ContentView
    {
        readonly Entry address = new Entry { Placeholder = "Address" };
        readonly Entry address1 = new Entry { Placeholder = "Address line 2" };
        readonly Entry city = new Entry { Placeholder = "City" };
        readonly Entry state = new Entry { Placeholder = "State" };
        readonly Entry postalCode = new Entry { Placeholder = "Postal code" };

        public event EventHandler<CustomEventArgs> SubmitClicked;

        public event EventHandler CancelClicked;

        public AddressForm()
        {
            var submit = new MainButton("Submit");
            // Each click builds a fresh Location, so a handler can keep Model and later edits to
            // the entries will not change it.
            submit.Clicked += (s, e) => SubmitClicked?.Invoke(this, new CustomEventArgs(new Location
            {
                Address = address.Text,
                Address1 = address1.Text,
                City = city.Text,
                State = state.Text,
                PostalCode = postalCode.Text
            }));

            var cancel = new MainButton(Strings.cancel);
            cancel.Clicked += (s, e) => CancelClicked?.Invoke(this, EventArgs.Empty);

            // The two buttons sit side by side under the entries, and the whole stack is centred
            // vertically.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    address, address1, city, state, postalCode,
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { submit, cancel } }
                }
            };
        }
    }

    public class CustomEventArgs : EventArgs
    {
        public CustomEventArgs(Location model)
        {
            Model = model;
        }

        /// <summary>
        /// The setter is private, so the Location is fixed once the arguments are created.
        /// </summary>
        public Location Model { get; private set; }
    }
}
