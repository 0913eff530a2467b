/*
 * Builds a read-only summary of a job order from a JobOrderingModel and shows Confirm and Cancel
 * buttons. Confirm only raises Confirmed and leaves any submission to the subscriber. Cancel pops
 * the navigation stack to its root. The model is read once, in the constructor, so later changes
 * to it do not update the labels.
 */
using System;
using System.Linq;
using DraveLio.Common;
using DraveLio.Common.CustomControl;
using DraveLio.Common.Resources;
using DraveLio_Customer.Jobs;
using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    /// <summary>
    /// Shows the order for a last look: Confirm reports it, Cancel drops it.
    /// </summary>
    public class JobOrderConfirmation : ContentView
    {
        public event EventHandler Confirmed;

        public JobOrderConfirmation(JobOrderingModel model)
        {
            var size = model.SelectedSize;
            var location = model.JobLocation;

            var confirmBtn = new MainButton("Confirm");
            confirmBtn.Clicked += (s, e) => Confirmed?.Invoke(this, EventArgs.Empty);
            var cancelBtn = new MainButton(Strings.cancel);
            cancelBtn.Clicked += CancelBtn_Clicked;

            // The size line adds the rate, in the current culture's currency format, only when
            // JobRate is non-null: Description "Small" with Amount 25 shows "Small - $25.00" under
            // en-US. The address line joins only non-blank parts, so an empty Address1 leaves no
            // ", ," gap.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10),
                Children =
                {
                    new HeaderLabel(model.SelectedJobType.DisplayName),
                    new Label { Text = size.JobRate == null ? size.Description : string.Format("{0} - {1}", size.Description, size.JobRate.Amount.ToString("C")) },
                    new Label { Text = string.Join(", ", new[] { location.Address, location.Address1, location.City, location.State, location.PostalCode }.Where(p => !string.IsNullOrWhiteSpace(p))) },
                    new Label { Text = model.JobDescription },
                    new Label { Text = model.SelectedAvailability.BeginningDT.ToString("MMM d, yyyy h:mm tt") },
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { confirmBtn, cancelBtn } }
                }
            };
        }

        /// <summary>
        /// Drops the order without submitting it and goes back to the main menu, where a new order starts.
        /// </summary>
        void CancelBtn_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited, so this handler returns before the navigation
            // finishes.
            SharedApp.CurrentSharedApp.NavPage.PopToRootAsync();
        }
    }
}
